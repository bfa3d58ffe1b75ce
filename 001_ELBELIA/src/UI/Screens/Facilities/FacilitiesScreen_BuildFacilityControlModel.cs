/*
 * Backs the build-facility panel of the facilities screen for one slot. It offers one row per
 * facility type that can be built there, plus a back button. Each row gets the parent screen model
 * and the slot, so the row can schedule its own build and then switch the parent back to its info
 * mode. Initialization runs only when the panel starts visible. An initialization lock stops a
 * nested InitializeModel call from rebuilding the panel partway through a run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using RT.Shared;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_BuildFacilityControlModel : BaseModel
    {
        /// <summary>
        /// Parent screen model; the back action and every row use it to change the screen mode and
        /// rebuild the screen.
        /// </summary>
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        /// <summary>
        /// Slot this panel builds into; it is passed unchanged to each row, which uses it when
        /// scheduling the build.
        /// </summary>
        private int _slot;

        public int Slot
        {
            get => _slot;
            set => SetField(ref _slot, value, nameof(Slot));
        }

        private SmartCollection<FacilitiesScreen_BuildFacilityControl_ItemControlModel> _itemControlModelCollection;

        public SmartCollection<FacilitiesScreen_BuildFacilityControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection));
        }

        private ButtonModel _backButtonModel;

        public ButtonModel BackButtonModel
        {
            get => _backButtonModel;
            set => SetField(ref _backButtonModel, value, nameof(BackButtonModel));
        }

        /// <summary>
        /// Placeholder instance: collapsed and never initialized, so ItemControlModelCollection and
        /// BackButtonModel stay null until InitializeModel is called.
        /// </summary>
        public FacilitiesScreen_BuildFacilityControlModel()
        {
            Visibility = Visibility.Collapsed;
        }

        public FacilitiesScreen_BuildFacilityControlModel(FacilitiesScreenModel facilitiesScreenModel, Visibility visibility, int slot)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            Visibility = visibility;

            Slot = slot;

            // A hidden panel skips all service and language lookups; InitializeModel must be
            // called later before it has any rows to show.
            if (Visibility == Visibility.Visible)
            {
                InitializeModel();
            }
        }

        public void InitializeModel()
        {
            // Re-entry guard: while an initialization holds the lock, a nested call returns at
            // once; the lock is released at the end of this method.
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            #region Language

            // Anonymous object of translated column headers; its property names are the names
            // consumers read, so renaming one changes what they must use.
            Language = new
            {
                Type = GameLanguageService.Get("type"),
                Benefits = GameLanguageService.Get("benefits"),
                Price = GameLanguageService.Get("price"),
                Time = GameLanguageService.Get("time"),
                Options = GameLanguageService.Get("options")
            };

            #endregion

            #region Facility items

            // Six rows in a fixed order, with backgrounds alternating light and dark, starting
            // with light for Commercial, so neighbouring rows differ. Each row computes its price,
            // duration and visibility in its own constructor, so building this list already reads
            // club and finance data.
            List<FacilitiesScreen_BuildFacilityControl_ItemControlModel> gameFacilityModelBuildCollection = new List<FacilitiesScreen_BuildFacilityControl_ItemControlModel>
            {
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Commercial, ColorTheme.GetBrush("brush-widget-item-default-background-light")),
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Scouting, ColorTheme.GetBrush("brush-widget-item-default-background-dark")),
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Academy, ColorTheme.GetBrush("brush-widget-item-default-background-light")),
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Fitness, ColorTheme.GetBrush("brush-widget-item-default-background-dark")),
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Medical, ColorTheme.GetBrush("brush-widget-item-default-background-light")),
                new FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel, Slot, EGameFacility.Marketing, ColorTheme.GetBrush("brush-widget-item-default-background-dark"))
            };

            // A new collection is assigned instead of clearing the old one, so a rerun replaces
            // the whole set of rows rather than appending six more.
            ItemControlModelCollection = new SmartCollection<FacilitiesScreen_BuildFacilityControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(gameFacilityModelBuildCollection);

            #endregion

            #region Back button

            BackButtonModel = new ButtonModel
            {
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                Text = GameLanguageService.Get("back")
            };

            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Returns to info mode; the mode is set before the parent's InitializeModel call, so that
        /// rebuild runs under the new mode.
        /// </summary>
        public void BackButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
