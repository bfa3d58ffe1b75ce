/*
 * Builds the view model for one level row of a facility's upgrade list. It compares the row's
 * Level with the current level of the facility in Slot and with the user's finances. The
 * constructor stores the parent, slot, facility type and level, then runs InitializeModel.
 * InitializeModel derives the lock, check and forbidden markers first, then uses them for the
 * benefit, duration and price texts, the star icons, the upgrade button and the row brush.
 * Clicking upgrade schedules the facility upgrade for this slot and level, then switches the
 * parent FacilitiesScreenModel to Info mode and rebuilds it.
 */
#region Using Directives

using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

using RT.Shared;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;

#endregion

namespace ELBELIA.UI
{
  /// <summary>
  /// Levels here run from 1. Unlike the background-level row, there is no level 0 and no lock icon
  /// array.
  /// </summary>
  public class FacilitiesScreen_UpgradeFacilityControl_ItemControlModel : BaseModel
  {
    #region Fields

    private FacilitiesScreenModel _facilitiesScreenModel;
    private int _slot;
    private EGameFacility _facility;
    private int _level;

    private Visibility _lockVisibility;
    private Visibility _checkVisibility;
    private Visibility _forbiddenVisibility;

    private string _upgradeBenefits;
    private string _upgradeDuration;
    private string _upgradePrice;

    private Visibility[] _starVisibilityArray;

    private ButtonModel _upgradeButtonModel;

    private SolidColorBrush _backgroundBrush;

    #endregion

    #region Properties

    public FacilitiesScreenModel FacilitiesScreenModel
    {
      get
      {
        return this._facilitiesScreenModel;
      }

      set
      {
        this.SetField<FacilitiesScreenModel>(ref this._facilitiesScreenModel, value);
      }
    }

    public int Slot
    {
      get
      {
        return this._slot;
      }

      set
      {
        this.SetField<int>(ref this._slot, value);
      }
    }

    public EGameFacility Facility
    {
      get
      {
        return this._facility;
      }

      set
      {
        this.SetField<EGameFacility>(ref this._facility, value);
      }
    }

    public int Level
    {
      get
      {
        return this._level;
      }

      set
      {
        this.SetField<int>(ref this._level, value);
      }
    }

    public Visibility LockVisibility
    {
      get { return this._lockVisibility; }

      set
      {
        this.SetField<Visibility>(ref this._lockVisibility, value);
      }
    }

    public Visibility CheckVisibility
    {
      get { return this._checkVisibility; }

      set
      {
        this.SetField<Visibility>(ref this._checkVisibility, value);
      }
    }

    public Visibility ForbiddenVisibility
    {
      get { return this._forbiddenVisibility; }

      set
      {
        this.SetField<Visibility>(ref this._forbiddenVisibility, value);
      }
    }

    public string UpgradeBenefits
    {
      get { return this._upgradeBenefits; }

      set
      {
        this.SetField<string>(ref this._upgradeBenefits, value);
      }
    }

    public string UpgradeDuration
    {
      get { return this._upgradeDuration; }

      set
      {
        this.SetField<string>(ref this._upgradeDuration, value);
      }
    }

    public string UpgradePrice
    {
      get { return this._upgradePrice; }

      set
      {
        this.SetField<string>(ref this._upgradePrice, value);
      }
    }

    public Visibility[] StarVisibilityArray
    {
      get { return this._starVisibilityArray; }

      set
      {
        this.SetField<Visibility[]>(ref this._starVisibilityArray, value);
      }
    }

    public ButtonModel UpgradeButtonModel
    {
      get { return this._upgradeButtonModel; }

      set
      {
        this.SetField<ButtonModel>(ref this._upgradeButtonModel, value);
      }
    }

    public SolidColorBrush BackgroundBrush
    {
      get { return this._backgroundBrush; }

      set
      {
        this.SetField<SolidColorBrush>(ref this._backgroundBrush, value);
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// All four values are set before InitializeModel, which reads Slot, Facility and Level.
    /// </summary>
    public FacilitiesScreen_UpgradeFacilityControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel,
                                                                    int slot,
                                                                    EGameFacility facility,
                                                                    int level)
    {
      this.FacilitiesScreenModel = facilitiesScreenModel;
      this.Slot = slot;
      this.Facility = facility;
      this.Level = level;

      this.InitializeModel();
    }

    #endregion

    #region Public

    #region Methods

    public void InitializeModel()
    {
      if(this.IsInitializationLocked)
      {
        return;
      }

      this.LockInitialization();

      #region Visibility

      // The facility's current level is read from the club on every initialization. First throws
      // InvalidOperationException if no facility occupies the slot.
      var facility_Level = GameDatabaseService.User.Club.Facilities.First(x => x.Slot == this.Slot).Level;
      // Unlike the background-level row, the price is looked up for every level, including levels
      // already reached.
      var upgradePrice = GameFacilityService.GetFacilityUpgradePrice(GameDatabaseService.User.Club, this.Facility, this.Level);

      // Forbidden applies only to the next level (current + 1), and only when finances minus the
      // rounded price drop below zero. For example, facility level 1, row 2, finances 500 and
      // price 800 give -300, so row 2 is forbidden.
      this.ForbiddenVisibility = ((facility_Level == (this.Level - 1)) &&
                                  ((GameDatabaseService.User.Finances - upgradePrice.ToRoundedNumber()) < 0)).ToVisibility();

      // Rows two or more above the current level are locked. Row 1 is never locked, and a Level
      // outside 1 to 5 keeps its previous LockVisibility. For example, facility level 0 locks rows
      // 2 to 5, while level 3 locks only row 5.
      switch(this.Level)
      {
        case 1:
        {
          this.LockVisibility = false.ToVisibility();

          break;
        }
        case 2:
        {
          this.LockVisibility = (facility_Level == 0).ToVisibility();

          break;
        }
        case 3:
        {
          this.LockVisibility = (facility_Level <= 1).ToVisibility();

          break;
        }
        case 4:
        {
          this.LockVisibility = (facility_Level <= 2).ToVisibility();

          break;
        }
        case 5:
        {
          this.LockVisibility = (facility_Level <= 3).ToVisibility();

          break;
        }
      }

      // Reached levels are checked; for example, facility level 2 checks rows 1 and 2.
      this.CheckVisibility = (facility_Level > (this.Level - 1)).ToVisibility();

      #endregion

      GameLanguageService.Get($"facility-{this.Facility}commercial-benefits-level");
      // Benefits are filled in for every row, whether reached or not.
      this.UpgradeBenefits = GameFacilityService.GetFacilityUpgradeBenefits(GameDatabaseService.User.Club, this.Facility, this.Level);

      // Duration and price are emptied for checked rows, so the price computed above appears only
      // on unreached levels. The ?? "" covers a null formatter result.
      this.UpgradeDuration = this.CheckVisibility == Visibility.Visible ? "" : GameFacilityService.GetFacilityUpgradeDurationInDays(this.Facility, this.Level).ToMonthsWeeksDays() ?? "";

      // The price is negated before formatting, so the cost appears as a negative amount.
      this.UpgradePrice = this.CheckVisibility == Visibility.Visible ? "" : (-1 * upgradePrice).ToMoneyString(false, false, true) ?? "";

      #region Images

      // Stars 1 to Level are visible; for example, Level 3 shows the first three of five.
      this.StarVisibilityArray = new Visibility[]
                                 {
                                   (this.Level >= 1).ToVisibility(),
                                   (this.Level >= 2).ToVisibility(),
                                   (this.Level >= 3).ToVisibility(),
                                   (this.Level >= 4).ToVisibility(),
                                   (this.Level == 5).ToVisibility()
                                 };

      #endregion

      // The button is offered only on the row one above the current level, and only when that row
      // is not forbidden. A forbidden next row shows its forbidden marker instead of the button.
      this.UpgradeButtonModel = new ButtonModel
                                {
                                  DarkBrush  = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                                  LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),

                                  Text = GameLanguageService.Get("do_upgrade"),

                                  Visibility = ((facility_Level == (this.Level - 1)) && (this.ForbiddenVisibility != Visibility.Visible)).ToVisibility()
                                };

      #region Background

      // Red means locked, green means reached, and the default brush covers the rest; lock is
      // tested first. Odd levels use the light shade and even levels the dark one.
      if(this.LockVisibility == Visibility.Visible)
      {
        this.BackgroundBrush = this.Level % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
      }
      else if(this.CheckVisibility == Visibility.Visible)
      {
        this.BackgroundBrush = this.Level % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-green-background-dark");
      }
      else
      {
        this.BackgroundBrush = this.Level % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
      }

      #endregion

      this.UnlockInitialization();
    }

    /// <summary>
    /// Schedules the upgrade before rebuilding the parent in Info mode, so the rebuild runs after
    /// the schedule call has completed.
    /// </summary>
    public void UpgradeButtonClickAction()
    {
      GameFacilityService.ScheduleFacilityUpgrade(GameDatabaseService.User.Club, this.Facility, this.Slot, this.Level);

      this.FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
      this.FacilitiesScreenModel.InitializeModel();
    }

    #endregion

    #endregion
  }
}
