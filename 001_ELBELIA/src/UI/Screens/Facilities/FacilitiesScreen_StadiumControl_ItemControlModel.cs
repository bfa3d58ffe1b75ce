/*
 * Drives one facility slot on the stadium panel of the facilities screen. The constructor stores
 * the parent screen model and the slot number, then runs InitializeModel. InitializeModel reads
 * the user's club to decide whether the slot is locked, empty, waiting on an upgrade, or occupied.
 * For an occupied slot it also fills in the tile's colour, text, icon and stars, and it rebuilds
 * the three button models. Each click handler either switches the parent's ScreenMode to a
 * slot-specific build or upgrade mode, or removes the facility, and then re-runs the parent's
 * InitializeModel so the whole screen reflects the change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_StadiumControl_ItemControlModel : BaseModel
    {
        #region Fields, getters, properties

        private FacilitiesScreenModel _facilitiesScreenModel;
        /// <summary>
        /// Slot number, 1-based; the click handlers map 1 to 6 onto their own screen modes, and any
        /// other value falls back to the Info mode.
        /// </summary>
        private int _slot;
        
        private Visibility _lockedSlotVisibility;
        private Visibility _unlockedSlotVisibility;
        private Visibility _unlockedEmptySlotVisibility;
        private Visibility _unlockedInProgressSlotVisibility;
        private Visibility _unlockedNotEmptySlotVisibility;
        private string _upgradeDate;

        private SolidColorBrush _facilityBackgroundBrush;
        private string _facilityText;
        private Uri _facilityIcon;
        /// <summary>
        /// Five entries, one per star on the tile, filled in by InitializeModel from the facility
        /// level.
        /// </summary>
        private Visibility[] _facilityStarVisibilityArray;
        
        private ButtonModel _buildButtonModel;
        private ButtonModel _upgradeButtonModel;
        private ButtonModel _removeButtonModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get { return _facilitiesScreenModel; }
            set { SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel)); }
        }

        public int Slot
        {
            get { return _slot; }
            set { SetField(ref _slot, value, nameof(Slot)); }
        }

        public Visibility LockedSlotVisibility
        {
            get { return _lockedSlotVisibility; }
            set { SetField(ref _lockedSlotVisibility, value, nameof(LockedSlotVisibility)); }
        }

        public Visibility UnlockedSlotVisibility
        {
            get { return _unlockedSlotVisibility; }
            set { SetField(ref _unlockedSlotVisibility, value, nameof(UnlockedSlotVisibility)); }
        }

        public Visibility UnlockedEmptySlotVisibility
        {
            get { return _unlockedEmptySlotVisibility; }
            set { SetField(ref _unlockedEmptySlotVisibility, value, nameof(UnlockedEmptySlotVisibility)); }
        }

        public Visibility UnlockedInProgressSlotVisibility
        {
            get { return _unlockedInProgressSlotVisibility; }
            set { SetField(ref _unlockedInProgressSlotVisibility, value, nameof(UnlockedInProgressSlotVisibility)); }
        }

        public Visibility UnlockedNotEmptySlotVisibility
        {
            get { return _unlockedNotEmptySlotVisibility; }
            set { SetField(ref _unlockedNotEmptySlotVisibility, value, nameof(UnlockedNotEmptySlotVisibility)); }
        }

        public string UpgradeDate
        {
            get { return _upgradeDate; }
            set { SetField(ref _upgradeDate, value, nameof(UpgradeDate)); }
        }

        public SolidColorBrush FacilityBackgroundBrush
        {
            get { return _facilityBackgroundBrush; }
            set { SetField(ref _facilityBackgroundBrush, value, nameof(FacilityBackgroundBrush)); }
        }

        public string FacilityText
        {
            get { return _facilityText; }
            set { SetField(ref _facilityText, value, nameof(FacilityText)); }
        }

        public Uri FacilityIcon
        {
            get { return _facilityIcon; }
            set { SetField(ref _facilityIcon, value, nameof(FacilityIcon)); }
        }

        public Visibility[] FacilityStarVisibilityArray
        {
            get { return _facilityStarVisibilityArray; }
            set { SetField(ref _facilityStarVisibilityArray, value, nameof(FacilityStarVisibilityArray)); }
        }

        public ButtonModel BuildButtonModel
        {
            get { return _buildButtonModel; }
            set { SetField(ref _buildButtonModel, value, nameof(BuildButtonModel)); }
        }

        public ButtonModel UpgradeButtonModel
        {
            get { return _upgradeButtonModel; }
            set { SetField(ref _upgradeButtonModel, value, nameof(UpgradeButtonModel)); }
        }

        public ButtonModel RemoveButtonModel
        {
            get { return _removeButtonModel; }
            set { SetField(ref _removeButtonModel, value, nameof(RemoveButtonModel)); }
        }

        #endregion

        #region Constructors

        public FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel, int slot)
        {
            FacilitiesScreenModel = facilitiesScreenModel;
            Slot = slot;
            // Runs after FacilitiesScreenModel and Slot are assigned, because InitializeModel
            // reads Slot and the click handlers need the parent model.
            InitializeModel();
        }

        #endregion

        #region InitializeModel method

        public void InitializeModel()
        {
            // While the lock flag is set, a further call returns at once without touching any
            // property; the lock is taken just below and released at the end of this method.
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            // The number of unlocked slots is BackgroundLevel + 1, so the two flags are always
            // opposite. For example, with BackgroundLevel 2, slots 1 to 3 are unlocked and slot 4
            // is locked.
            LockedSlotVisibility = (Slot > GameDatabaseService.User.Club.BackgroundLevel + 1).ToVisibility();
            UnlockedSlotVisibility = (Slot <= GameDatabaseService.User.Club.BackgroundLevel + 1).ToVisibility();

            // A null result means no facility is built in this slot; if several facilities share
            // the slot, the first one in the list is used.
            var gameFacility = GameDatabaseService.User.Club.Facilities.FirstOrDefault(x => x.Slot == Slot);
            // When the slot is empty, none of the brush, text, icon or star properties are
            // assigned here, so they keep whatever values they already held.
            if (gameFacility != null)
            {
                // Only a strictly positive monthly income gets the finances-positive background
                // and a signed monthly money string; zero or negative income shows the panel
                // background and the facility name instead.
                int facilityMonthlyIncome =
                    GameFacilityService.GetFacilityMonthlyIncome(GameDatabaseService.User.Club, gameFacility.Type, gameFacility.Level);
                FacilityBackgroundBrush = (facilityMonthlyIncome > 0
                    ? ColorTheme.GetBrush("brush-toolbar-finances-positive-background")
                    : ColorTheme.GetBrush("brush-widget-panel-background"));
                FacilityText = (facilityMonthlyIncome > 0
                    ? facilityMonthlyIncome.ToMoneyString(plusminus: true, rounded: true, monthly: true)
                    : GameFacilityService.GetFacilityName(gameFacility.Type));
                FacilityIcon = GameFacilityService.GetFacilityIconUri(gameFacility.Type);
                // Star i is visible when Level is at least i, and the fifth star needs Level
                // exactly 5. For example, Level 3 gives true visibility to the first three stars
                // and false visibility to the last two.
                FacilityStarVisibilityArray = new Visibility[]
                {
                    (gameFacility.Level >= 1).ToVisibility(),
                    (gameFacility.Level >= 2).ToVisibility(),
                    (gameFacility.Level >= 3).ToVisibility(),
                    (gameFacility.Level >= 4).ToVisibility(),
                    (gameFacility.Level == 5).ToVisibility()
                };
            }
            
            // Looks up any pending construction or upgrade for this slot; with no entry,
            // UpgradeDate becomes null.
            var gameFacilityUpgrade = GameDatabaseService.User.Club.FacilitiesUpgrade
                .FirstOrDefault(x => x.Slot == Slot);
            UpgradeDate = gameFacilityUpgrade?.Date.ToDateString();

            // These three flags split an unlocked slot into exclusive states. No facility and no
            // date means empty; no facility but a date means in progress; any facility means
            // occupied. A facility with a pending upgrade still counts only as occupied here.
            UnlockedEmptySlotVisibility = (gameFacility == null && string.IsNullOrEmpty(UpgradeDate)).ToVisibility();
            UnlockedInProgressSlotVisibility = (gameFacility == null && !string.IsNullOrEmpty(UpgradeDate)).ToVisibility();
            UnlockedNotEmptySlotVisibility = (gameFacility != null).ToVisibility();

            // The button models are created anew on every initialization. Only the Upgrade button
            // sets its Visibility, tied to whether a facility exists; Build and Remove keep the
            // ButtonModel default.
            BuildButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("do_build"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };
            UpgradeButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("do_upgrade"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                Visibility = (gameFacility != null).ToVisibility()
            };
            RemoveButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("do_remove"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };

            UnlockInitialization();
        }
        
        #endregion

        #region Controls

        /// <summary>
        /// Maps the slot to its build mode, so slot 3 gives BuildThirdFacility. The mode is set
        /// before the parent's InitializeModel runs, so the re-initialization reads the new mode.
        /// </summary>
        public void BuildButtonClickAction()
        {
            var facilitiesScreenMode = EFacilitiesScreenMode.Info;
            switch (Slot)
            {
                case 1:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildFirstFacility;
                    break;
                case 2:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildSecondFacility;
                    break;
                case 3:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildThirdFacility;
                    break;
                case 4:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildFourthFacility;
                    break;
                case 5:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildFifthFacility;
                    break;
                case 6:
                    facilitiesScreenMode = EFacilitiesScreenMode.BuildSixthFacility;
                    break;
            }

            FacilitiesScreenModel.ScreenMode = facilitiesScreenMode;
            FacilitiesScreenModel.InitializeModel();
        }
        
        /// <summary>
        /// Works like BuildButtonClickAction but picks the upgrade mode for the slot. For example,
        /// slot 6 gives UpgradeSixthFacility, and a slot outside 1 to 6 leaves the Info mode.
        /// </summary>
        public void UpgradeButtonClickAction()
        {
            var facilitiesScreenMode = EFacilitiesScreenMode.Info;
            switch (Slot)
            {
                case 1:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeFirstFacility;
                    break;
                case 2:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeSecondFacility;
                    break;
                case 3:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeThirdFacility;
                    break;
                case 4:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeFourthFacility;
                    break;
                case 5:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeFifthFacility;
                    break;
                case 6:
                    facilitiesScreenMode = EFacilitiesScreenMode.UpgradeSixthFacility;
                    break;
            }
            
            FacilitiesScreenModel.ScreenMode = facilitiesScreenMode;
            FacilitiesScreenModel.InitializeModel();
        }
        
        /// <summary>
        /// Removes the facility in this slot from the club first, then returns the parent to Info
        /// and re-initializes it, so the rebuilt screen reads the club after the removal.
        /// </summary>
        public void RemoveButtonClickControl()
        {
            GameFacilityService.RemoveFacility(GameDatabaseService.User.Club, Slot);
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
            FacilitiesScreenModel.InitializeModel();
        }

        #endregion
    }
}
