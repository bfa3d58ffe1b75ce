/*
 * Builds the view model for one row of the background-level upgrade list from three inputs: the
 * club's BackgroundLevel, the row's Level and the user's finances. The constructor stores the
 * parent screen model and the level, then runs InitializeModel. InitializeModel first sets the
 * lock, check and forbidden markers. It then derives the duration and price texts, the square and
 * lock icon arrays, the upgrade button and the row brush, in that order, because the button and
 * the brush read the markers set earlier. Clicking upgrade schedules the upgrade through
 * GameFacilityService, then switches the parent FacilitiesScreenModel to Info mode and rebuilds
 * it.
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

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;

#endregion

namespace ELBELIA.UI
{
  /// <summary>
  /// One instance exists per background level. Its values are computed at construction and change
  /// again only when InitializeModel runs again.
  /// </summary>
  public class FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControlModel : BaseModel
  {
    #region Fields

    private FacilitiesScreenModel _facilitiesScreenModel;
    private int _level;

    private Visibility _lockVisibility;
    private Visibility _checkVisibility;
    private Visibility _forbiddenVisibility;

    private string _upgradeDuration;
    private string _upgradePrice;

    /// <summary>
    /// Holds five entries, one per square icon. Entry i is visible when Level is at least i+1, and
    /// the last entry only when Level is exactly 5.
    /// </summary>
    private Visibility[] _squareVisibilityArray;

    /// <summary>
    /// Mirrors SquareVisibilityArray: entry i is visible when Level is below i+1. For any Level
    /// from 0 to 5, each icon position therefore shows either a square or a lock, never both; for
    /// example, Level 0 shows five locks.
    /// </summary>
    private Visibility[] _lockVisibilityArray;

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

    public Visibility[] SquareVisibilityArray
    {
      get { return this._squareVisibilityArray; }

      set
      {
        this.SetField<Visibility[]>(ref this._squareVisibilityArray, value);
      }
    }

    public Visibility[] LockVisibilityArray
    {
      get { return this._lockVisibilityArray; }

      set
      {
        this.SetField<Visibility[]>(ref this._lockVisibilityArray, value);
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
    /// Level is set before InitializeModel because InitializeModel reads it. FacilitiesScreenModel
    /// is used only later, by the click handler.
    /// </summary>
    public FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel,
                                                                           int level)
    {
      this.FacilitiesScreenModel = facilitiesScreenModel;
      this.Level = level;

      this.InitializeModel();
    }

    #endregion

    #region Public

    #region Methods

    public void InitializeModel()
    {
      // Guards against re-entry: while an initialization is running, the call returns without
      // changes. LockInitialization and UnlockInitialization bracket the whole rebuild.
      if(this.IsInitializationLocked)
      {
        return;
      }

      this.LockInitialization();

      #region Visibility

      var club_BackgroundLevel = GameDatabaseService.User.Club.BackgroundLevel;
      // The price is looked up only for levels the club has not reached yet. Reached levels use 0,
      // so they never count against finances.
      var upgradePrice = club_BackgroundLevel < this.Level
                           ? GameFacilityService.GetBackgroundLevelUpgradePrice(GameDatabaseService.User.Club, this.Level)
                           : 0;

      // Forbidden applies only to the next level (club level + 1), and only when finances minus
      // the rounded price go negative. For example, club level 2, row 3, finances 900 and price
      // 1000 give -100, so row 3 is forbidden.
      this.ForbiddenVisibility = ((club_BackgroundLevel == (this.Level - 1)) &&
                                  ((GameDatabaseService.User.Finances - upgradePrice.ToRoundedNumber()) < 0)).ToVisibility();

      // A row is locked when it is two or more levels above the club's level. Levels 0 and 1 are
      // never locked, and a Level outside 0 to 5 keeps its previous LockVisibility. For example,
      // club level 2 locks rows 4 and 5 only.
      switch(this.Level)
      {
        case 0:
        case 1:
        {
          this.LockVisibility = false.ToVisibility();

          break;
        }
        case 2:
        {
          this.LockVisibility = (club_BackgroundLevel == 0).ToVisibility();

          break;
        }
        case 3:
        {
          this.LockVisibility = (club_BackgroundLevel <= 1).ToVisibility();

          break;
        }
        case 4:
        {
          this.LockVisibility = (club_BackgroundLevel <= 2).ToVisibility();

          break;
        }
        case 5:
        {
          this.LockVisibility = (club_BackgroundLevel <= 3).ToVisibility();

          break;
        }
      }

      // Checked means the level is already reached; for example, club level 2 checks rows 0, 1 and
      // 2.
      this.CheckVisibility = (club_BackgroundLevel > (this.Level - 1)).ToVisibility();

      #endregion

      #region

      // The duration text stays empty for reached levels. The ?? "" also turns a null formatter
      // result into an empty text.
      this.UpgradeDuration = club_BackgroundLevel >= this.Level ? "" : GameFacilityService.GetBackgroundLevelUpgradeDurationInDays(this.Level).ToMonthsWeeksDays() ?? "";

      // The price is negated before formatting, so it appears as a negative amount. Like the
      // duration, it is empty for reached levels.
      this.UpgradePrice = club_BackgroundLevel >= this.Level ? "" : (-1 * upgradePrice).ToMoneyString(false, false, true) ?? "";

      #endregion

      #region

      // Squares 1 to Level are shown; for example, Level 3 shows the first three of five.
      this.SquareVisibilityArray = new Visibility[]
                                   {
                                     (this.Level >= 1).ToVisibility(),
                                     (this.Level >= 2).ToVisibility(),
                                     (this.Level >= 3).ToVisibility(),
                                     (this.Level >= 4).ToVisibility(),
                                     (this.Level == 5).ToVisibility()
                                   };

      this.LockVisibilityArray = new Visibility[]
                                 {
                                   (this.Level < 1).ToVisibility(),
                                   (this.Level < 2).ToVisibility(),
                                   (this.Level < 3).ToVisibility(),
                                   (this.Level < 4).ToVisibility(),
                                   (this.Level < 5).ToVisibility()
                                 };

      #endregion

      // The button appears only on the row whose Level is exactly one above the club's level, and
      // only when that row is not forbidden.
      this.UpgradeButtonModel = new ButtonModel
                                {
                                  DarkBrush  = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                                  LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),

                                  Text = GameLanguageService.Get("do_upgrade"),

                                  Visibility = ((club_BackgroundLevel == (this.Level - 1)) && (this.ForbiddenVisibility != Visibility.Visible)).ToVisibility()
                                };

      #region Background

      // Lock is tested before check, and the default brush is used when neither applies. Odd
      // levels get the light shade and even levels the dark one, which stripes consecutive rows.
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
    /// Schedules the upgrade to this row's level, then switches the parent screen back to Info mode
    /// and rebuilds it, so the click leaves the upgrade list.
    /// </summary>
    public void UpgradeButtonClickAction()
    {
      GameFacilityService.ScheduleBackgroundLevelUpgrade(GameDatabaseService.User.Club, this.Level);

      this.FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
      this.FacilitiesScreenModel.InitializeModel();
    }

    #endregion

    #endregion
  }
}
