/*
 * Builds the view model for the upgrade panel of the facility in one club slot: a title, localized
 * labels, one item row per facility level and a back button. The panel is populated only when
 * constructed visible; the parameterless constructor leaves it collapsed and empty.
 * InitializeModel finds the facility by Slot and asks GameFacilityService for that facility type's
 * maximum level. It then creates one FacilitiesScreen_UpgradeFacilityControl_ItemControlModel per
 * level, and each row computes its own state in its constructor. The back button returns the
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

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Effects;

#endregion

namespace ELBELIA.UI
{
  public class FacilitiesScreen_UpgradeFacilityControlModel : BaseModel
  {
    #region Fields

    private FacilitiesScreenModel _facilitiesScreenModel;
    private int _slot;

    private SmartCollection<FacilitiesScreen_UpgradeFacilityControl_ItemControlModel> _itemControlModelCollection;

    private ButtonModel _backButtonModel;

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

    public SmartCollection<FacilitiesScreen_UpgradeFacilityControl_ItemControlModel> ItemControlModelCollection
    {
      get { return this._itemControlModelCollection; }

      set
      {
        this.SetField<SmartCollection<FacilitiesScreen_UpgradeFacilityControl_ItemControlModel>>(ref this._itemControlModelCollection, value);
      }
    }

    public ButtonModel BackButtonModel
    {
      get { return this._backButtonModel; }

      set
      {
        this.SetField<ButtonModel>(ref this._backButtonModel, value);
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a hidden placeholder. No slot or parent is set and InitializeModel is not run, so
    /// ItemControlModelCollection stays null.
    /// </summary>
    public FacilitiesScreen_UpgradeFacilityControlModel()
    {
      this.Visibility = Visibility.Collapsed;
    }

    public FacilitiesScreen_UpgradeFacilityControlModel(FacilitiesScreenModel facilitiesScreenModel,
                                                        Visibility visibility,
                                                        int slot)
    {
      this.FacilitiesScreenModel = facilitiesScreenModel;
      this.Visibility = visibility;
      this.Slot = slot;

      // A hidden panel skips the database lookups until InitializeModel is called.
      if(this.Visibility == Visibility.Visible)
      {
        this.InitializeModel();
      }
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

      // First throws InvalidOperationException when no facility occupies Slot.
      var facility = GameDatabaseService.User.Club.Facilities.First(x => x.Slot == this.Slot);

      // These localized labels are bound by the view; the title is the name of the facility's
      // type.
      this.Language = new
                      {
                        TitleLabel  = GameFacilityService.GetFacilityName(facility.Type),
                        BenefitText = GameLanguageService.Get("benefits"),
                        PriceText   = GameLanguageService.Get("price"),
                        TimeText    = GameLanguageService.Get("time"),
                        OptionsText = GameLanguageService.Get("options")
                      };

      #region Items

      var maxFacilityLevel = GameFacilityService.GetFacilityMaxLevel(facility.Type);

      var templateList = new List<FacilitiesScreen_UpgradeFacilityControl_ItemControlModel>();

      // Levels are numbered from 1, so a maxFacilityLevel of 3 creates rows 1, 2 and 3. A maximum
      // of 0 or less creates no rows.
      for(var i = 0; i < maxFacilityLevel; i++)
      {
        templateList.Add(new FacilitiesScreen_UpgradeFacilityControl_ItemControlModel(this.FacilitiesScreenModel, this.Slot, facility.Type, i + 1));
      }

      // A new collection replaces the old one rather than being cleared, and the rows are added in
      // a single AddRange call.
      this.ItemControlModelCollection = new SmartCollection<FacilitiesScreen_UpgradeFacilityControl_ItemControlModel>();

      this.ItemControlModelCollection.AddRange(templateList);

      #endregion

      this.BackButtonModel = new ButtonModel
                             {
                               DarkBrush  = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                               LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),

                               Text = GameLanguageService.Get("back")
                             };

      this.UnlockInitialization();
    }

    /// <summary>
    /// Only changes the parent's mode and rebuilds it; no upgrade is scheduled.
    /// </summary>
    public void BackButtonClickAction()
    {
      this.FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
      this.FacilitiesScreenModel.InitializeModel();
    }

    #endregion

    #endregion
  }
}
