using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using RT.Shared;

namespace ELBELIA.UI
{
    /// <summary>
    /// View model for the tickets price panel on the facilities screen. It keeps the parent screen
    /// model so that the Set button can switch that screen's mode.
    /// </summary>
    public class FacilitiesScreen_TicketsPriceControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel));
        }

        private string _ticketsPriceText;

        public string TicketsPriceText
        {
            get => _ticketsPriceText;
            set => SetField(ref _ticketsPriceText, value, nameof(TicketsPriceText));
        }

        private string _ticketPrice;

        public string TicketPrice
        {
            get => _ticketPrice;
            set => SetField(ref _ticketPrice, value, nameof(TicketPrice));
        }

        private string _attendanceBonus;

        public string AttendanceBonus
        {
            get => _attendanceBonus;
            set => SetField(ref _attendanceBonus, value, nameof(AttendanceBonus));
        }

        private ButtonModel _setButtonModel;

        public ButtonModel SetButtonModel
        {
            get => _setButtonModel;
            set => SetField(ref _setButtonModel, value, nameof(SetButtonModel));
        }

        public FacilitiesScreen_TicketsPriceControlModel(FacilitiesScreenModel facilitiesScreenModel)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            InitializeModel();
        }

        /// <summary>
        /// Returns at once while the initialization lock is held, so a nested call during a build
        /// does not start a second build.
        /// </summary>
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
                Tickets = GameLanguageService.Get("tickets"),
                Price = GameLanguageService.Get("price"),
                Attendance = GameLanguageService.Get("attendance")
            };

            #endregion

            EGameTicketsPrice ticketsPrice = GameDatabaseService.User.TicketsPrice;

            // A price level outside these five cases leaves TicketsPriceText unchanged, which is
            // null on the first build. The button text below inherits the same value.
            switch (ticketsPrice)
            {
                case EGameTicketsPrice.VeryLow:
                    TicketsPriceText = GameLanguageService.Get("very_low");
                    break;

                case EGameTicketsPrice.Low:
                    TicketsPriceText = GameLanguageService.Get("low");
                    break;

                case EGameTicketsPrice.Normal:
                    TicketsPriceText = GameLanguageService.Get("normal");
                    break;

                case EGameTicketsPrice.High:
                    TicketsPriceText = GameLanguageService.Get("high");
                    break;

                case EGameTicketsPrice.VeryHigh:
                    TicketsPriceText = GameLanguageService.Get("very_high");
                    break;
            }

            TicketPrice = GameFinancesService.GetTicketsPrice(GameDatabaseService.User.Club).ToMoneyString(false, false, false);
            // Renders as a number followed by a literal percent sign.
            AttendanceBonus = $"{GameClubMatchService.GetAttendanceBonusPercents(ticketsPrice).ToFormatedNumber(true)}%";

            #region Set button

            // The button caption is the current price level label, so this must run after the
            // switch that sets it.
            SetButtonModel = new ButtonModel
            {
                Text = TicketsPriceText,
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Sets the mode before rebuilding the parent, so the rebuild opens the price selection
        /// view.
        /// </summary>
        public void SetButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.SetTicketsPrice;

            FacilitiesScreenModel.InitializeModel();
        }
    }
}
