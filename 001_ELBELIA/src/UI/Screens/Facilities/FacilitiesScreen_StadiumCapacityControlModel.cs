/*
 * Shows the club's current stadium capacity against its maximum and offers an upgrade button that
 * moves the parent screen into capacity-upgrade mode. It switches between main and alternative
 * control groups depending on whether the club has a capacity upgrade date set. It initializes in
 * its constructor and reads club data through the database and facility services.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;
using RT.Shared;
using System;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_StadiumCapacityControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        private string _capacityText;

        public string CapacityText
        {
            get => _capacityText;
            set => SetField(ref _capacityText, value, nameof(CapacityText));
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

        public FacilitiesScreen_StadiumCapacityControlModel(FacilitiesScreenModel facilitiesScreenModel)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            InitializeModel();
        }

        public void InitializeModel()
        {
            // Re-entry guard: a nested call made while initialization holds the lock returns
            // without rebuilding.
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            #region Language

            Language = new
            {
                Stadiums = GameLanguageService.Get("stadium"),
                TotalCapacity = $"({GameLanguageService.Get("total_capacity").ToLower()})"
            };

            #endregion

            // Current capacity and the maximum from the facility service, for example 8000 and
            // 10000, become two formatted numbers joined by " / ".
            int capacity = GameDatabaseService.User.Club.StadiumCapacity;
            int maxCapacity = GameFacilityService.GetStadiumCapacityMaxCapacity(GameDatabaseService.User.Club);

            CapacityText = $"{capacity.ToFormatedNumber(false)} / {maxCapacity.ToFormatedNumber(false)}";
            // Null-conditional: when the club has no upgrade date this stays null, and the next
            // lines treat that as no pending upgrade.
            UpgradeDate = GameDatabaseService.User.Club.StadiumCapacityUpgradeDate?.ToDateString();

            // The two flags are computed from opposite conditions: with no date the main controls
            // are chosen, and with a date the alternative ones, so exactly one group applies.
            MainControlsVisibility = string.IsNullOrEmpty(UpgradeDate).ToVisibility();
            AlternativeControlsVisibility = (!string.IsNullOrEmpty(UpgradeDate)).ToVisibility();

            #region Upgrade button

            UpgradeButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("do_upgrade"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Sets capacity-upgrade mode before asking the parent to rebuild, so the rebuild happens
        /// in that mode.
        /// </summary>
        public void UpgradeButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.UpgradeStadiumCapacityLevel;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
