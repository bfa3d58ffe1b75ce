/*
 * Models one row of the ticket price picker. It shows the level's label, its attendance and money
 * bonus percentages, and a button to set that level. The button is styled as the primary action,
 * with an arrow cursor, when this level equals the user's current TicketsPrice; otherwise it uses
 * secondary brushes and a hand cursor. The constructor builds the row at once, so its state
 * reflects the user's price at creation time and is not refreshed when the price changes. Choosing
 * a different level writes it to the user record, then sends the parent screen back to Info and
 * rebuilds it.
 */
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using System.Windows.Media;
using System.Windows.Input;
using ELBELIA.Common;
using RT.Shared;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_SetTicketsPriceControl_ItemControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;
        private EGameTicketsPrice _ticketsPrice;
        private SolidColorBrush _buttonDarkBrush;
        private SolidColorBrush _buttonLightBrush;
        private Cursor _buttonCursor;
        private string _attendanceBonus;
        private string _moneyBonus;
        private ButtonModel _setButtonModel;
        private SolidColorBrush _backgroundBrush;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value);
        }

        public EGameTicketsPrice TicketsPrice
        {
            get => _ticketsPrice;
            set => SetField(ref _ticketsPrice, value);
        }

        public SolidColorBrush ButtonDarkBrush
        {
            get => _buttonDarkBrush;
            set => SetField(ref _buttonDarkBrush, value);
        }

        public SolidColorBrush ButtonLightBrush
        {
            get => _buttonLightBrush;
            set => SetField(ref _buttonLightBrush, value);
        }

        public Cursor ButtonCursor
        {
            get => _buttonCursor;
            set => SetField(ref _buttonCursor, value);
        }

        public string AttendanceBonus
        {
            get => _attendanceBonus;
            set => SetField(ref _attendanceBonus, value);
        }

        public string MoneyBonus
        {
            get => _moneyBonus;
            set => SetField(ref _moneyBonus, value);
        }

        public ButtonModel SetButtonModel
        {
            get => _setButtonModel;
            set => SetField(ref _setButtonModel, value);
        }

        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }

        public FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel facilitiesScreenModel, EGameTicketsPrice ticketsPrice)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            TicketsPrice = ticketsPrice;

            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            Language = new
            {
                Bonus = GameLanguageService.Get("bonus"),
            };

            // The current level gets the same primary brush for both dark and light, so it shows
            // no hover change. For example, if the user's price is Normal, only the Normal row
            // gets the primary brush and the Arrow cursor, while the other four rows get the
            // secondary brushes and the Hand cursor.
            SetButtonModel = new ButtonModel()
            {
                DarkBrush = GameDatabaseService.User.TicketsPrice == TicketsPrice ? ColorTheme.GetBrush("brush-standart_button-primary_action-background") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = GameDatabaseService.User.TicketsPrice == TicketsPrice ? ColorTheme.GetBrush("brush-standart_button-primary_action-background") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                Cursor = GameDatabaseService.User.TicketsPrice == TicketsPrice ? Cursors.Arrow : Cursors.Hand,
            };

            // Only the five listed levels get a label; any other enum value leaves Text unset.
            switch (TicketsPrice)
            {
                case EGameTicketsPrice.VeryLow:
                    SetButtonModel.Text = GameLanguageService.Get("very_low");
                    break;

                case EGameTicketsPrice.Low:
                    SetButtonModel.Text = GameLanguageService.Get("low");
                    break;

                case EGameTicketsPrice.Normal:
                    SetButtonModel.Text = GameLanguageService.Get("normal");
                    break;

                case EGameTicketsPrice.High:
                    SetButtonModel.Text = GameLanguageService.Get("high");
                    break;

                case EGameTicketsPrice.VeryHigh:
                    SetButtonModel.Text = GameLanguageService.Get("very_high");
                    break;
            }

            // Both percentages come from the services for this level and are formatted with
            // ToFormatedNumber(true), then a percent sign is appended.
            AttendanceBonus = $"{GameClubMatchService.GetAttendanceBonusPercents(TicketsPrice).ToFormatedNumber(true)}%";

            MoneyBonus = $"{GameFinancesService.GetTicketsPriceBonusPercents(TicketsPrice).ToFormatedNumber(true)}%";

            // The row background alternates on the parity of the enum's underlying integer: even
            // values get the light brush and odd values get the dark brush.
            BackgroundBrush = (int)TicketsPrice % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }

        /// <summary>
        /// Clicking the level that is already chosen does nothing. Any other level is stored on the
        /// user, and the parent is sent back to Info and rebuilt. That closes the picker, so these
        /// rows are not restyled in place.
        /// </summary>
        public void SetButtonClickAction()
        {
            if (GameDatabaseService.User.TicketsPrice != TicketsPrice)
            {
                GameDatabaseService.User.TicketsPrice = TicketsPrice;

                FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
                FacilitiesScreenModel.InitializeModel();
            }
        }
    }
}
