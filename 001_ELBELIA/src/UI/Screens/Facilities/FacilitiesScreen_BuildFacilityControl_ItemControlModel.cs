/*
 * Describes one buildable facility row. It looks up the facility's icon, name, benefits, duration
 * and price from the facility service, then works out whether the player can afford the build and
 * whether the row is locked. The constructor stores parent, slot, facility and background brush
 * and initializes at once, so each row is ready as soon as it exists. Clicking build schedules the
 * facility for the row's slot, then sends the parent screen back to its info mode and rebuilds it.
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
using RT.Shared;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_BuildFacilityControl_ItemControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        private int _slot;

        public int Slot
        {
            get => _slot;
            set => SetField(ref _slot, value, nameof(Slot));
        }

        /// <summary>
        /// Facility type shown by this row; price, duration, texts and lock state are all derived
        /// from it.
        /// </summary>
        private EGameFacility _facility;

        public EGameFacility Facility
        {
            get => _facility;
            set => SetField(ref _facility, value, nameof(Facility));
        }

        private Uri _icon;

        public Uri Icon
        {
            get => _icon;
            set => SetField(ref _icon, value, nameof(Icon));
        }

        private string _name;

        public string Name
        {
            get => _name;
            set => SetField(ref _name, value, nameof(Name));
        }

        private string _benefits;

        public string Benefits
        {
            get => _benefits;
            set => SetField(ref _benefits, value, nameof(Benefits));
        }

        private string _duration;

        public string Duration
        {
            get => _duration;
            set => SetField(ref _duration, value, nameof(Duration));
        }

        private string _price;

        public string Price
        {
            get => _price;
            set => SetField(ref _price, value, nameof(Price));
        }

        private ButtonModel _buildButtonModel;

        public ButtonModel BuildButtonModel
        {
            get => _buildButtonModel;
            set => SetField(ref _buildButtonModel, value, nameof(BuildButtonModel));
        }

        /// <summary>
        /// Visible when an affordable, non-Commercial facility of this type already exists or is
        /// being upgraded; the build button hides whenever it is visible.
        /// </summary>
        private Visibility _lockVisibility;

        public Visibility LockVisibility
        {
            get => _lockVisibility;
            set => SetField(ref _lockVisibility, value, nameof(LockVisibility));
        }

        /// <summary>
        /// Visible when club finances can't cover the price; it is decided before the lock, and the
        /// lock is never shown while this is visible.
        /// </summary>
        private Visibility _forbiddenVisibility;

        public Visibility ForbiddenVisibility
        {
            get => _forbiddenVisibility;
            set => SetField(ref _forbiddenVisibility, value, nameof(ForbiddenVisibility));
        }

        private SolidColorBrush _backgroundBrush;

        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value, nameof(BackgroundBrush));
        }

        public FacilitiesScreen_BuildFacilityControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel, int slot, EGameFacility facility, SolidColorBrush backgroundBrush)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            Slot = slot;

            Facility = facility;
            BackgroundBrush = backgroundBrush;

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

            // Price and duration both use the argument 1, the same value ScheduleFacilityUpgrade
            // receives on click, so the shown cost matches what gets scheduled.
            int price = GameFacilityService.GetFacilityUpgradePrice(GameDatabaseService.User.Club, Facility, 1);

            Icon = GameFacilityService.GetFacilityIconUri(Facility);
            Name = GameFacilityService.GetFacilityName(Facility);
            Benefits = GameFacilityService.GetFacilityBenefits(Facility);
            Duration = GameFacilityService.GetFacilityUpgradeDurationInDays(Facility, 1).ToMonthsWeeksDays();
            // The price is negated before formatting, so a cost of 50000 is passed as -50000 and
            // formatted as money going out.
            Price = (-1 * price).ToMoneyString(false, false, true);

            // Forbidden when finances minus the rounded price fall below zero. Finances of 40000
            // against a price of 50000 give -10000, so the row is forbidden; equal amounts give
            // zero and stay allowed.
            ForbiddenVisibility = (GameDatabaseService.User.Finances - price.ToRoundedNumber() < 0).ToVisibility();
            // Evaluated only when the row is affordable and not Commercial; in that case the row
            // is locked if the club's facilities or pending upgrades already include this facility
            // type. Commercial rows and unaffordable rows are never locked.
            LockVisibility = (ForbiddenVisibility == Visibility.Collapsed && (Facility != EGameFacility.Commercial) ?
                            (GameDatabaseService.User.Club.Facilities.Any(x => x.Type == Facility && Slot == Slot) || GameDatabaseService.User.Club.FacilitiesUpgrade.Any(x => x.Type == Facility && Slot == Slot))
                            :
                            false).ToVisibility();

            #region Build button
            
            // The button shows only when the row is neither forbidden nor locked, so exactly one
            // of the forbidden mark, the lock and the build button is visible.
            BuildButtonModel = new ButtonModel
            {
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                Text = GameLanguageService.Get("do_build"),
                Visibility = (ForbiddenVisibility == Visibility.Collapsed && LockVisibility == Visibility.Collapsed).ToVisibility()
            };

            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Schedules the build for this row's slot with the same argument 1 used for the price,
        /// then sets info mode before rebuilding the parent.
        /// </summary>
        public void BuildButtonClickAction()
        {
            GameFacilityService.ScheduleFacilityUpgrade(GameDatabaseService.User.Club, Facility, Slot, 1);

            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
