/*
 * Drives the confirmation panel for recalling a loaned player on the player screen. The
 * parameterless constructor gives a collapsed placeholder that is never initialized. The other
 * constructor stores the parent PlayerScreenModel and the player and initializes at once.
 * InitializeModel works out the cost shown to the user and builds the cancel and confirm buttons.
 * Confirming ends the loan through GameTransferService, then switches the parent screen back to
 * Info mode and reinitializes it.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows;

namespace ELBELIA.UI
{
    public class PlayerScreen_RecallFromLoanControlModel : BaseModel
    {
        #region Model Parameters
        private PlayerScreenModel _playerScreenModel;
        private GamePlayer _player;
        #endregion

        #region View Model Properties
        private ButtonModel _cancelButtonModel;
        private ButtonModel _confirmButtonModel;
        #endregion
        #region Model Parameter Properties
        public PlayerScreenModel PlayerScreenModel { get => _playerScreenModel; set => SetField(ref _playerScreenModel, value); }
        public GamePlayer Player { get => _player; set => SetField(ref _player, value); }
        #endregion
        #region Model View Properties
        public ButtonModel CancelButtonModel { get => _cancelButtonModel; set => SetField(ref _cancelButtonModel, value); }
        public ButtonModel ConfirmButtonModel { get => _confirmButtonModel; set => SetField(ref _confirmButtonModel, value); }
        #endregion

        #region Constructor
        public PlayerScreen_RecallFromLoanControlModel()
        {
            Visibility = Visibility.Collapsed;
        }
        public PlayerScreen_RecallFromLoanControlModel(PlayerScreenModel playerScreenModel, GamePlayer player)
        {
            Visibility = Visibility.Visible;
            PlayerScreenModel = playerScreenModel;
            Player = player;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;
            LockInitialization();

            // No cost applies when the player's current club is the user's club; otherwise the
            // cost is three times the contract wage. For example, a wage of 1000 at another club
            // gives multiplier 3 and moneyValue 3000. MoneyText is formatted from -3000, and
            // MoneyCalculateText shows 3 times the wage as formatted by ToMoneyString.
            int multiplier = Player.CurrentClub.IsUserClub ? 0 : 3;
            int moneyValue = Player.ContractWage * multiplier;
            // The amount is negated so that it is shown as an expense.
            string moneyText = (-1 * moneyValue).ToMoneyString(false, false, true);
            string moneyCalculateText = $"({multiplier} x {Player.ContractWage.ToMoneyString(false, false, true)})";

            // The title and both money strings travel together in one anonymous Language object
            // for the view.
            Language = new
            {
                Title = GameLanguageService.Get("expenses"),

                MoneyText = moneyText,
                MoneyCalculateText = moneyCalculateText
            };

            CancelButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("cancel"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };
            ConfirmButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("recall_from_loan"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            UnlockInitialization();
        }


        public void ConfirmButtonClickAction()
        {
            // The loan is ended first so that the parent screen, reinitialized afterwards in Info
            // mode, reads the player's updated state.
            GameTransferService.UnloanContract(Player, true);
            PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
            PlayerScreenModel.InitializeModel();
        }
        #endregion
    }
}
