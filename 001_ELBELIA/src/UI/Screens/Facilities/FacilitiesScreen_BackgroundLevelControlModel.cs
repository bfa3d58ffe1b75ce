using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;
using System.Windows;

namespace ELBELIA.UI
{
    /// <summary>
    /// Shows the club's background level as five squares. It offers an upgrade unless one is
    /// already pending or the level has reached MAX_BACKGROUND_LEVEL.
    /// </summary>
    public class FacilitiesScreen_BackgroundLevelControlModel : BaseModel
    {
        private const int MAX_BACKGROUND_LEVEL = 5;

        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        private Visibility[] _squareVisibilityArray;

        public Visibility[] SquareVisibilityArray
        {
            get => _squareVisibilityArray;
            set => SetField(ref _squareVisibilityArray, value, nameof(SquareVisibilityArray));
        }

        private string _upgradeDate;

        public string UpgradeDate
        {
            get => _upgradeDate;
            set => SetField(ref _upgradeDate, value, nameof(UpgradeDate));
        }

        private ButtonModel _upgradeButtonModel;

        public ButtonModel UpgradeButtonModel
        {
            get => _upgradeButtonModel;
            set => SetField(ref _upgradeButtonModel, value, nameof(UpgradeButtonModel));
        }

        public FacilitiesScreen_BackgroundLevelControlModel(FacilitiesScreenModel facilitiesScreenModel)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            #region Language

            Language = new
            {
                Facilities = GameLanguageService.Get("facilities")
            };

            #endregion

            // The level is read once per initialization. Later changes to the club show only after
            // InitializeModel runs again.
            int backgroundLevel = GameDatabaseService.User.Club.BackgroundLevel;

            // Square n shows when the level is at least n. Level 3 shows the first three squares
            // and hides the last two, and levels of 5 or more show all five.
            SquareVisibilityArray = new Visibility[]
            {
                (backgroundLevel >= 1).ToVisibility(),
                (backgroundLevel >= 2).ToVisibility(),
                (backgroundLevel >= 3).ToVisibility(),
                (backgroundLevel >= 4).ToVisibility(),
                (backgroundLevel >= 5).ToVisibility()
            };

            // A null upgrade date leaves UpgradeDate null, which selects the main controls. A set
            // date switches to the alternative controls.
            UpgradeDate = GameDatabaseService.User.Club.BackgroundUpgradeDate?.ToDateString();

            MainControlsVisibility = string.IsNullOrEmpty(UpgradeDate).ToVisibility();
            AlternativeControlsVisibility = (!string.IsNullOrEmpty(UpgradeDate)).ToVisibility();

            #region Upgrade button

            UpgradeButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("do_upgrade"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                Visibility = (backgroundLevel < MAX_BACKGROUND_LEVEL && string.IsNullOrEmpty(UpgradeDate)).ToVisibility()
            };

            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Switches the parent screen to the background-upgrade panel and rebuilds it. The rebuild
        /// also replaces this model.
        /// </summary>
        public void UpgradeButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.UpgradeBackgroundLevel;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
