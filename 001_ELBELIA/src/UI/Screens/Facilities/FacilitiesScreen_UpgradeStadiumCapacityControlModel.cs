/*
 * Backs the stadium-capacity upgrade panel. Six rows each offer a fixed capacity increase of 100,
 * 250, 500, 1000, 2000 or 5000, and a back button returns the parent screen to its info mode. Each
 * row works out its own price, duration, affordability and lock against the club's current and
 * maximum capacity when it is constructed, so this panel only picks the options and their order.
 * Initialization runs in the constructor only when the panel starts visible.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using System.Collections.Generic;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_UpgradeStadiumCapacityControlModel : BaseModel
    {
        /// <summary>
        /// Parent screen; rows use it to return to info mode after scheduling an upgrade.
        /// </summary>
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        private SmartCollection<FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel> _itemControlModelCollection;

        public SmartCollection<FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel> ItemControlModelCollection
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
        /// Placeholder: collapsed and never initialized, so the row collection and back button stay
        /// null.
        /// </summary>
        public FacilitiesScreen_UpgradeStadiumCapacityControlModel()
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }

        public FacilitiesScreen_UpgradeStadiumCapacityControlModel(FacilitiesScreenModel facilitiesScreenModel, System.Windows.Visibility visibility)
        {
            FacilitiesScreenModel = facilitiesScreenModel;
            Visibility = visibility;

            // A hidden panel builds no rows, so the price and limit checks are skipped until
            // InitializeModel runs.
            if (Visibility == System.Windows.Visibility.Visible)
            {
                InitializeModel();
            }
        }

        public void InitializeModel()
        {
            // Re-entry guard: a nested call made while initialization holds the lock does nothing.
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            #region Language

            Language = new
            {
                Capacity = GameLanguageService.Get("capacity"),
                Price = GameLanguageService.Get("price"),
                Time = GameLanguageService.Get("time"),
                Options = GameLanguageService.Get("options"),
            };

            #endregion

            #region Facility items

            // Index and increase go in ascending pairs. The index only sets the row's alternating
            // background, odd light and even dark, so row 0 (100) is dark and row 1 (250) light;
            // adding or reordering options must keep the indices consecutive for the stripes to
            // keep alternating.
            List<FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel> facilityItemControl = new List<FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel>
            {
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 0, 100),
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 1, 250),
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 2, 500),
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 3, 1000),
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 4, 2000),
                new FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel, 5, 5000)
            };

            // A new collection replaces the old one, so a rerun never leaves duplicate options.
            ItemControlModelCollection = new SmartCollection<FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(facilityItemControl);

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
        /// Sets info mode before the parent's InitializeModel call, so that rebuild runs under the
        /// new mode.
        /// </summary>
        public void BackButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
