/*
 * Describes one stadium-capacity upgrade option. It works out the option's formatted increase,
 * price and duration, whether the player can afford it, and whether it would take capacity past
 * the club's maximum. The constructor stores the parent, index and increase and initializes
 * immediately, reading club, finance and facility service data. The index only picks a striped
 * background, which turns red when the option is locked. Clicking upgrade schedules the increase
 * and sends the parent back to its info mode.
 */
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;
using RT.Shared;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        /// <summary>
        /// Position of the row in the list; only whether it is odd or even is used, to pick the
        /// background.
        /// </summary>
        private int _index;

        public int Index
        {
            get => _index;
            set => SetField(ref _index, value, nameof(Index));
        }

        /// <summary>
        /// Amount this option adds, not the resulting capacity; it is added to the current capacity
        /// for the limit check and passed as is to the price, duration and schedule calls.
        /// </summary>
        private int _capacity;

        public int Capacity
        {
            get => _capacity;
            set => SetField(ref _capacity, value, nameof(Capacity));
        }

        private string _capacityText;

        public string CapacityText
        {
            get => _capacityText;
            set => SetField(ref _capacityText, value, nameof(CapacityText));
        }

        private Visibility _lockVisibility;

        public Visibility LockVisibility
        {
            get => _lockVisibility;
            set => SetField(ref _lockVisibility, value, nameof(LockVisibility));
        }

        private Visibility _forbiddenVisibility;

        public Visibility ForbiddenVisibility
        {
            get => _forbiddenVisibility;
            set => SetField(ref _forbiddenVisibility, value, nameof(ForbiddenVisibility));
        }

        private string _upgradeDuration;

        public string UpgradeDuration
        {
            get => _upgradeDuration;
            set => SetField(ref _upgradeDuration, value, nameof(UpgradeDuration));
        }

        private string _upgradePrice;

        public string UpgradePrice
        {
            get => _upgradePrice;
            set => SetField(ref _upgradePrice, value, nameof(UpgradePrice));
        }

        private ButtonModel _upgradeButtonModel;

        public ButtonModel UpgradeButtonModel
        {
            get => _upgradeButtonModel;
            set => SetField(ref _upgradeButtonModel, value, nameof(UpgradeButtonModel));
        }

        private SolidColorBrush _backgroundBrush;

        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value, nameof(BackgroundBrush));
        }

        public FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel, int index, int capacity)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            Index = index;
            Capacity = capacity;

            InitializeModel();
        }

        public void InitializeModel()
        {
            // Re-entry guard: a nested call made while initialization holds the lock does nothing.
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            CapacityText = Capacity.ToFormatedNumber(true);

            int capacity = GameDatabaseService.User.Club.StadiumCapacity;

            int maxCapacity = GameFacilityService.GetStadiumCapacityMaxCapacity(GameDatabaseService.User.Club);

            // Price depends on both the club and the increase, so the same option can cost
            // different amounts for different clubs.
            int price = GameFacilityService.GetStadiumCapacityUpgradePrice(GameDatabaseService.User.Club, Capacity);

            // Forbidden when finances minus the rounded price drop below zero; for example,
            // finances of 3000 against a price of 5000 give -2000, so the row is forbidden.
            ForbiddenVisibility = (GameDatabaseService.User.Finances - price.ToRoundedNumber() < 0).ToVisibility();
            // Locked only when the option is affordable and would push capacity past the maximum.
            // Current 9800, maximum 10000 and option 250 give 10050 > 10000, so it is locked;
            // option 100 gives 9900 and stays open. Reaching exactly the maximum is allowed.
            LockVisibility = (ForbiddenVisibility == Visibility.Collapsed && capacity + Capacity > maxCapacity).ToVisibility();

            // A null result becomes an empty string, so this text is never null.
            UpgradeDuration = GameFacilityService.GetStadiumCapacityUpgradeDurationInDays(Capacity).ToMonthsWeeksDays() ?? "";
            // The price is negated so the formatter shows it as money going out; a null result
            // becomes an empty string.
            UpgradePrice = (-1 * price).ToMoneyString(false, false, true) ?? "";

            #region Upgrade button

            // Shown only when the row is neither forbidden nor locked, so exactly one of the
            // forbidden mark, the lock and the upgrade button is visible.
            UpgradeButtonModel = new ButtonModel
            {
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                Text = GameLanguageService.Get("do_upgrade"),
                Visibility = (ForbiddenVisibility == Visibility.Collapsed && LockVisibility == Visibility.Collapsed).ToVisibility()
            };

            #endregion

            // Locked rows get the red brushes. In both branches odd indices are light and even
            // ones dark, so the stripes keep alternating whichever brush set is used.
            if (LockVisibility == Visibility.Visible)
            {
                BackgroundBrush = Index % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
            }
            else
            {
                BackgroundBrush = Index % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }

            UnlockInitialization();
        }

        /// <summary>
        /// Schedules the chosen increase for the club, then sets info mode before rebuilding the
        /// parent.
        /// </summary>
        public void UpgradeButtonClickAction()
        {
            GameFacilityService.ScheduleStadiumCapacityUpgrade(GameDatabaseService.User.Club, Capacity);

            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
