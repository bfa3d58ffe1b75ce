/*
 * View models for the transfers screen: one drives the trade menu and one drives each player row
 * of a trade table. Setting a row's IsSelected repaints that row and then reruns the menu model's
 * InitializeModel through the shared TransfersScreenModel. That rerun reads the selected players
 * and draft picks from both trade tables and checks again whether the exchange is acceptable. The
 * transfer button click reads the same selections, runs the exchange between the user's club and
 * the selected club, and opens the transfers screen again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

using MoreLinq;

using ELBELIA.Services;
using ELBELIA.Services.Screen;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;


namespace ELBELIA.UI
{
    /// <summary>
    /// Menu state for a proposed trade: which controls show, given the transfer deadline, and
    /// whether the transfer button is enabled.
    /// </summary>
    public class TransfersScreen_MenuControlModel : BaseModel
    {
        #region Fields

        /// <summary>
        /// Shared screen model that both trade tables hang off; InitializeModel reads the
        /// selections from it, so it must be set before that call.
        /// </summary>
        private TransfersScreenModel _transfersScreenModel;
        private Visibility _handsVisibility;
        private Visibility _handShakeVisibility;
        private ButtonModel _doTransferButtonModel;

        #endregion

        #region Properties

        public TransfersScreenModel TransfersScreenModel
        {
            get => _transfersScreenModel;
            set => this.SetField(ref _transfersScreenModel, value);
        }

        public Visibility HandsVisibility
        {
            get => _handsVisibility;
            set => this.SetField(ref _handsVisibility, value);
        }
        
        public Visibility HandShakeVisibility
        {
            get => _handShakeVisibility;
            set => this.SetField(ref _handShakeVisibility, value);
        }
        
        public ButtonModel DoTransferButtonModel
        {
            get => _doTransferButtonModel;
            set => this.SetField(ref _doTransferButtonModel, value);
        }

        #endregion

        #region Constructor

        public TransfersScreen_MenuControlModel(
            TransfersScreenModel transfersScreenModel
        )
        {
            // Assigned before InitializeModel because that method reads the trade tables through
            // this property.
            TransfersScreenModel = transfersScreenModel;

            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // A call that arrives while a previous initialization still holds the lock returns at
            // once and recomputes nothing.
            if (IsInitializationLocked)
                return;
            LockInitialization();

            // The second entry is the closed-window message, formatted with the user's league
            // transfer deadline rendered as a date string.
            Language = new LanguageModel<string>(
                GameLanguageService.Get("menu"),
                string.Format(GameLanguageService.Get("transfer_window_closed"), GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League).ToDateString())
            );

            // The ?. operator makes the whole chain yield null, not an empty list, when a trade
            // table model is not yet set; those nulls go straight to
            // IsUserPlayersExchangeAcceptable.
            var userSelectedPlayerCollection = TransfersScreenModel.UserTradeTableControlModel?.PlayerItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.Player).ToList();
            var userSelectedDraftPickCollection = TransfersScreenModel.UserTradeTableControlModel?.DraftPickItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.DraftPick).ToList();
            
            var computerSelectedPlayerCollection = TransfersScreenModel.ComputerTradeTableControlModel?.PlayerItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.Player).ToList();
            var computerSelectedDraftPickCollection = TransfersScreenModel.ComputerTradeTableControlModel?.DraftPickItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.DraftPick).ToList();

            // This single result drives the hands icon, the handshake icon and the transfer
            // button's IsEnabled, so all three stay consistent.
            var userPlayersExchangeAcceptable = GameTransferService.IsUserPlayersExchangeAcceptable(userSelectedPlayerCollection, userSelectedDraftPickCollection, computerSelectedPlayerCollection, computerSelectedDraftPickCollection);

            // The two date tests are exact opposites, so the two flags always get opposite
            // booleans; on the deadline date itself the <= test holds and the main controls side
            // is chosen.
            MainControlsVisibility = (GameDatabaseService.Constants.CurrentDate <= GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League)).ToVisibility();
            AlternativeControlsVisibility = (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League)).ToVisibility();

            // Also opposite booleans: the hands show while the exchange is not acceptable, and the
            // handshake shows once it is.
            HandsVisibility = (!userPlayersExchangeAcceptable).ToVisibility();
            HandShakeVisibility = (userPlayersExchangeAcceptable).ToVisibility();

            // A new button model is built on every call so its IsEnabled reflects the latest
            // acceptability check.
            DoTransferButtonModel = new()
            {
                Text = GameLanguageService.Get("do_transfer"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                IsEnabled = userPlayersExchangeAcceptable
            };

            // Releases the lock so the next selection change on any row can recompute the menu.
            UnlockInitialization();
        }

        /// <summary>
        /// Selections are read again at click time rather than kept from InitializeModel. The
        /// exchange is not re-checked here; the button is enabled only when the last
        /// InitializeModel found it acceptable.
        /// </summary>
        public void DoTransferButtonClickAction()
        {
            var userSelectedPlayerCollection = TransfersScreenModel.UserTradeTableControlModel?.PlayerItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.Player).ToList();
            var userSelectedDraftPickCollection = TransfersScreenModel.UserTradeTableControlModel?.DraftPickItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.DraftPick).ToList();

            var computerSelectedPlayerCollection = TransfersScreenModel.ComputerTradeTableControlModel?.PlayerItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.Player).ToList();
            var computerSelectedDraftPickCollection = TransfersScreenModel.ComputerTradeTableControlModel?.DraftPickItemControlModelCollection.Where(x => x.IsSelected).Select(x => x.DraftPick).ToList();
            
            // The user's club gives the user-side selections, and
            // TransfersScreenModel.SelectedClub is the counterparty giving the computer-side
            // selections.
            GameTransferService.UserPlayersExchange(GameDatabaseService.User.Club, userSelectedPlayerCollection, userSelectedDraftPickCollection, TransfersScreenModel.SelectedClub, computerSelectedPlayerCollection, computerSelectedDraftPickCollection);

            // Opens the transfers screen again after the exchange has run.
            GameScreenService.MoveToScreen(EGameScreen.Transfers);
        }

        #endregion
    }
    
    /// <summary>
    /// One row of a trade table: formatted player fields, contract display, selection state and a
    /// background that reflects injury, selection and stripe parity.
    /// </summary>
    public class TransfersScreen_TradeTableControl_PlayerItemControlModel : BaseModel
    {
        #region Fields

        private TransfersScreenModel _transfersScreenModel;
        /// <summary>
        /// Row position; its parity picks the light or dark stripe in RefreshModel.
        /// </summary>
        private int _index;
        /// <summary>
        /// When true the row gets a 20-unit top margin to separate it from the previous group.
        /// </summary>
        private bool _newGroup;
        private GamePlayer _player;
        private Thickness _margin;
        private bool _isSelected;

        private string _playerId;
        private SolidColorBrush _playerQualityBackgroundBrush;
        private string _playerPosition;
        private string _playerPositionShort;
        private string _playerSurnameAndName;
        private string _playerAge;
        private string _playerForm;
        private string _playerCondition;
        private SolidColorBrush _playerConditionForegroundBrush;
        private SolidColorBrush _playerConditionBackgroundBrush;
        private string _playerValue;
        private string _playerQuality;
        private string _contractYears;
        private string _contractWage;
        private SolidColorBrush _contractBrush;
        private SolidColorBrush _backgroundBrush;

        #endregion

        #region Properties

        public TransfersScreenModel TransfersScreenModel
        {
            get => _transfersScreenModel;
            set => this.SetField(ref _transfersScreenModel, value);
        }

        public int Index
        {
            get => _index;
            set => this.SetField(ref _index, value);
        }

        public bool NewGroup
        {
            get => _newGroup;
            set => this.SetField(ref _newGroup, value);
        }

        public GamePlayer Player
        {
            get => _player;
            set => this.SetField(ref _player, value);
        }

        public Thickness Margin
        {
            get => _margin;
            set => this.SetField(ref _margin, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The field must be updated first because RefreshModel reads IsSelected for the
                // background and the menu reads IsSelected across every row.
                this.SetField(ref _isSelected, value);

                RefreshModel();

                // Toggling any row needs TransfersScreenModel.MenuControlModel to exist; the menu
                // then re-reads every selected row and updates the button and icons.
                TransfersScreenModel.MenuControlModel.InitializeModel();
            }
        }

        public string PlayerId
        {
            get => _playerId;
            set => this.SetField(ref _playerId, value);
        }

        public SolidColorBrush PlayerQualityBackgroundBrush
        {
            get => _playerQualityBackgroundBrush;
            set => this.SetField(ref _playerQualityBackgroundBrush, value);
        }

        public string PlayerPosition
        {
            get => _playerPosition;
            set => this.SetField(ref _playerPosition, value);
        }

        public string PlayerPositionShort
        {
            get => _playerPositionShort;
            set => this.SetField(ref _playerPositionShort, value);
        }

        public string PlayerAge
        {
            get => _playerAge;
            set => this.SetField(ref _playerAge, value);
        }

        public string PlayerSurnameAndName
        {
            get => _playerSurnameAndName;
            set => this.SetField(ref _playerSurnameAndName, value);
        }

        public string PlayerForm
        {
            get => _playerForm;
            set => this.SetField(ref _playerForm, value);
        }
        public string PlayerCondition
        {
            get => _playerCondition;
            set => this.SetField(ref _playerCondition, value);
        }

        public SolidColorBrush PlayerConditionForegroundBrush
        {
            get => _playerConditionForegroundBrush;
            set => this.SetField(ref _playerConditionForegroundBrush, value);
        }

        public SolidColorBrush PlayerConditionBackgroundBrush
        {
            get => _playerConditionBackgroundBrush;
            set => this.SetField(ref _playerConditionBackgroundBrush, value);
        }

        public string PlayerValue
        {
            get => _playerValue;
            set => this.SetField(ref _playerValue, value);
        }

        public string PlayerQuality
        {
            get => _playerQuality;
            set => this.SetField(ref _playerQuality, value);
        }

        public string ContractYears
        {
            get => _contractYears;
            set => this.SetField(ref _contractYears, value);
        }

        public string ContractWage
        {
            get => _contractWage;
            set => this.SetField(ref _contractWage, value);
        }

        public SolidColorBrush ContractBrush
        {
            get => _contractBrush;
            set => this.SetField(ref _contractBrush, value);
        }

        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => this.SetField(ref _backgroundBrush, value);
        }


        #endregion

        #region Constructor

        public TransfersScreen_TradeTableControl_PlayerItemControlModel(
            TransfersScreenModel transfersScreenModel,
            
            int index,
            bool newGroup,
            GamePlayer player
        )
        {
            // All four values are assigned before InitializeModel reads them; IsSelected is not
            // set here, so a new row starts unselected and does not trigger a menu rerun.
            TransfersScreenModel = transfersScreenModel;

            Index = index;
            NewGroup = newGroup;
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

            // Example: newGroup true gives Thickness(0, 20, 0, 0); false gives the default,
            // all-zero thickness.
            Margin = (!NewGroup) ? new() : new(0, 20, 0, 0);

            PlayerId = Player.Id;
            PlayerQualityBackgroundBrush = Player.ToQualityBackgroundBrush();
            PlayerPosition = Player.ToLocalizedPosition();
            PlayerPositionShort = Player.ToLocalizedPositionShort();
            PlayerSurnameAndName = Player.SurnameAndName;
            PlayerAge = $"{Player.Age}";
            PlayerForm = Player.ToFormString();
            PlayerCondition = Player.ToConditionString();
            PlayerConditionForegroundBrush = Player.ToConditionForegroundBrush();
            PlayerConditionBackgroundBrush = Player.ToConditionBackgroundBrush();
            // Players of type PassiveUserClub show their potential string; all other types show
            // their visible quality.
            PlayerQuality = (Player.Type != EGamePlayer.PassiveUserClub) ? Player.ToVisibleQualityString() : Player.ToPotentialString();
            // Only Active players show a money value; every other type shows "-".
            PlayerValue = (Player.Type == EGamePlayer.Active) ? Player.CurrentValue.ToMoneyString(false, false, true) : "-";

            // A loaned player always shows wage, years and contract brush, whatever his type or
            // expiry.
            if (Player.LoanClub != null)
            {
                ContractWage = Player.ToContractWageString();
                ContractYears = Player.ToContractYearsString();
                ContractBrush = Player.ToContractBackgroundBrush();
            }
            else if (Player.ContractYears > 0)
            {
                // Without a loan and with ContractYears above zero: an Active player with a live
                // contract shows wage and years; an Active player with an expired contract shows
                // empty text on a transparent brush; a non-Active player shows the localized
                // amateur label, "A" and a white brush. With no loan and ContractYears of zero or
                // less, none of the three contract fields is assigned, so they stay null on the
                // first run.
                ContractWage = (Player.Type == EGamePlayer.Active) ? ((!Player.IsContractExpired) ? Player.ToContractWageString() : "") : GameLanguageService.Get("amateur");
                ContractYears = (Player.Type == EGamePlayer.Active) ? ((!Player.IsContractExpired) ? Player.ToContractYearsString() : "") : "A";
                ContractBrush = (Player.Type == EGamePlayer.Active) ? ((!Player.IsContractExpired) ? Player.ToContractBackgroundBrush() : Brushes.Transparent) : Brushes.White;
            }

            // Called here so the row has a background from construction, before any selection
            // change.
            RefreshModel();

            UnlockInitialization();
        }

        public void RefreshModel()
        {
            if (IsRefreshLocked)
                return;
            LockRefresh();

            // Priority runs injury, then selection, then stripe. An injured row stays red even
            // when selected. Example: index 3, not injured, not selected gives 3 % 2 = 1, so the
            // dark background is used.
            BackgroundBrush = (Player.IsInjured) ?
                                 ColorTheme.GetBrush("brush-widget-item-red-background-light") :
                                    IsSelected ?
                                    ColorTheme.GetBrush("brush-user-background") :
                                    Index % 2 == 0 ?
                                    ColorTheme.GetBrush("brush-widget-item-default-background-light") :
                                    ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockRefresh();
        }

        public void PlayerLinkClickAction()
        {
            // The mode goes over as the enum member's name through string interpolation, together
            // with the player's Id string.
            GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", PlayerId);
        }

        #endregion
    }
}
