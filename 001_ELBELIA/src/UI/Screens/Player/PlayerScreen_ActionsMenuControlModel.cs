/*
 * Builds the action menu shown on a player screen: one button model per transfer or contract
 * action, each with localized text, theme brushes, a visibility decided by GameTransferService for
 * the current player and, for most, an enabled flag tied to the screen mode. The constructor
 * stores the parent PlayerScreenModel, the mode and the player, then runs InitializeModel. Most
 * click actions first call the transfer service. Every click action then sets the parent's
 * ScreenMode and calls the parent's InitializeModel, so the player screen is rebuilt for the new
 * mode.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI;

public class PlayerScreen_ActionsMenuControlModel : BaseModel
{
    /// <summary>
    /// Parent screen model; every click action writes its ScreenMode and then calls its
    /// InitializeModel.
    /// </summary>
    private PlayerScreenModel _playerScreenModel;
    
    /// <summary>
    /// Mode the menu was built for; each action compares it with its own mode to disable the button
    /// whose screen is already open.
    /// </summary>
    private EPlayerScreenMode _screenMode;
    
    private GamePlayer? _player;
    
    private ButtonModel? _signContractButtonModel;

    private ButtonModel? _extendContractButtonModel;

    private ButtonModel? _sendToFarmButtonModel;

    private ButtonModel? _recallFromFarmButtonModel;

    private ButtonModel? _buyPlayerButtonModel;

    private ButtonModel? _sellPlayerButtonModel;

    private ButtonModel? _loanInPlayerButtonModel;

    private ButtonModel? _loanOutPlayerButtonModel;

    private ButtonModel? _recallFromLoanButtonModel;

    private ButtonModel? _terminateContractButtonModel;
    
    public PlayerScreenModel PlayerScreenModel
    {
        get => _playerScreenModel;
        set => SetField(ref _playerScreenModel, value);
    }

    public EPlayerScreenMode ScreenMode
    {
        get => _screenMode;
        set => SetField(ref _screenMode, value);
    }

    public GamePlayer? Player
    {
        get => _player;
        set => SetField(ref _player, value);
    }

    public ButtonModel? SignContractButtonModel
    {
        get => _signContractButtonModel;
        set => SetField(ref _signContractButtonModel, value);
    }
        
    public ButtonModel? ExtendContractButtonModel
    {
        get => _extendContractButtonModel;
        set => SetField(ref _extendContractButtonModel, value);
    }

    public ButtonModel? SendToFarmButtonModel
    {
        get => _sendToFarmButtonModel;
        set => SetField(ref _sendToFarmButtonModel, value);
    }

    public ButtonModel? RecallFromFarmButtonModel
    {
        get => _recallFromFarmButtonModel;
        set => SetField(ref _recallFromFarmButtonModel, value);
    }

    public ButtonModel? BuyPlayerButtonModel
    {
        get => _buyPlayerButtonModel;
        set => SetField(ref _buyPlayerButtonModel, value);
    }

    public ButtonModel? SellPlayerButtonModel
    {
        get => _sellPlayerButtonModel;
        set => SetField(ref _sellPlayerButtonModel, value);
    }

    public ButtonModel? LoanInPlayerButtonModel
    {
        get => _loanInPlayerButtonModel;
        set => SetField(ref _loanInPlayerButtonModel, value);
    }

    public ButtonModel? LoanOutPlayerButtonModel
    {
        get => _loanOutPlayerButtonModel;
        set => SetField(ref _loanOutPlayerButtonModel, value);
    }

    public ButtonModel? RecallFromLoanButtonModel
    {
        get => _recallFromLoanButtonModel;
        set => SetField(ref _recallFromLoanButtonModel, value);
    }

    public ButtonModel? TerminateContractButtonModel
    {
        get => _terminateContractButtonModel;
        set => SetField(ref _terminateContractButtonModel, value);
    }

    /// <summary>
    /// The three properties are read throughout InitializeModel, so they must be assigned before it
    /// runs.
    /// </summary>
    public PlayerScreen_ActionsMenuControlModel(PlayerScreenModel playerScreenModel, EPlayerScreenMode screenMode, GamePlayer? player)
    {
        PlayerScreenModel = playerScreenModel;
        ScreenMode = screenMode;
        Player = player;
        
        InitializeModel();
    }

    public void InitializeModel()
    {
        // Returns without work while IsInitializationLocked is true; LockInitialization below and
        // UnlockInitialization at the end bracket the whole rebuild.
        if (IsInitializationLocked)
        {
            return;
        }
        
        LockInitialization();

        // Two localized strings for the menu, from the "menu" and "no_actions" keys.
        Language = new LanguageModel<string>(GameLanguageService.Get("menu"), GameLanguageService.Get("no_actions"));
        
        // Sign and extend both compare against SignPlayer mode: while that mode is open, both stay
        // visible if the service allows them but are disabled.
        SignContractButtonModel = new()
        {
            Text = GameLanguageService.Get("sign_contract"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanSignContract(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.SignPlayer
        };
        
        ExtendContractButtonModel = new()
        {
            Text = GameLanguageService.Get("extend_contract"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanExtendContract(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.SignPlayer
        };

        // The two farm buttons set no IsEnabled, so they keep whatever ButtonModel defaults to in
        // every mode.
        SendToFarmButtonModel = new()
        {
            Text = GameLanguageService.Get("send_to_farm"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanSendToFarm(Player).ToVisibility()
        };
        
        RecallFromFarmButtonModel = new()
        {
            Text = GameLanguageService.Get("recall_from_farm"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanRecallFromFarm(Player).ToVisibility()
        };
        
        BuyPlayerButtonModel = new()
        {
            Text = GameLanguageService.Get("buy_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanBuy(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.BuyPlayer
        };
        
        // Sell, loan out and terminate use the secondary-action brushes; the other buttons use the
        // primary ones.
        SellPlayerButtonModel = new()
        {
            Text = GameLanguageService.Get("sell_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
            Visibility = GameTransferService.CanSell(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.SellPlayer
        };
        
        LoanInPlayerButtonModel = new()
        {
            Text = GameLanguageService.Get("loan_in_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanLoanIn(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.LoanInPlayer
        };
        
        LoanOutPlayerButtonModel = new()
        {
            Text = GameLanguageService.Get("loan_out_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
            Visibility = GameTransferService.CanLoanOut(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.LoanOutPlayer
        };
        
        RecallFromLoanButtonModel = new()
        {
            Text = GameLanguageService.Get("recall_from_loan"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = GameTransferService.CanRecallFromLoan(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.RecallFromLoan
        };
        
        // Text is empty when CurrentClub is null; otherwise the IsNHL flag of the ContractClub's
        // league picks the contract_buyout text over terminate_contract. Player must be non-null
        // here, and when CurrentClub is set, ContractClub and its League must be non-null too.
        TerminateContractButtonModel = new()
        {
            Text = Player!.CurrentClub == null ? "" : (Player!.ContractClub!.League!.IsNHL ? GameLanguageService.Get("contract_buyout") : GameLanguageService.Get("terminate_contract")),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
            Visibility = GameTransferService.CanTerminateContract(Player).ToVisibility(),
            IsEnabled = ScreenMode != EPlayerScreenMode.ReleasePlayer
        };

        // Derived from whether all seven contract and transfer buttons are Collapsed; the farm
        // buttons and the recall-from-loan button are not part of the test. For example, a player
        // who can only be sent to the farm still makes the condition true.
        AlternativeControlsVisibility = (SignContractButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     ExtendContractButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     BuyPlayerButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     SellPlayerButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     LoanInPlayerButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     LoanOutPlayerButtonModel?.Visibility == System.Windows.Visibility.Collapsed &&
                                     TerminateContractButtonModel?.Visibility == System.Windows.Visibility.Collapsed).ToVisibility();
        
        UnlockInitialization();
    }

    /// <summary>
    /// Opens a contract negotiation in the transfer service, then switches the parent to SignPlayer
    /// and rebuilds it; the order means the rebuild runs after the negotiation has been started.
    /// </summary>
    public void ExtendOrSignContractButtonClickAction()
    {
        GameTransferService.StartUserPlayerContractNegotiation(Player);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.SignPlayer;
        PlayerScreenModel.InitializeModel();
    }
    
    /// <summary>
    /// Loans the player to the minor club paired with their contract club. If GetMajorClubPair
    /// finds no pair, the ?. yields a null minorClub, which is passed on to LoanContract as is.
    /// Player and its ContractClub must be non-null.
    /// </summary>
    public void SendToFarmButtonClickAction()
    {
        GameClub? minorClub = GameDatabaseService.GetMajorClubPair(Player!.ContractClub!)?.MinorClub;
        GameTransferService.LoanContract(Player!, minorClub, EGameLoan.Farm, 0);
        
        // The loan is made at once with no negotiation, so the parent goes back to Info mode.
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }
    
    /// <summary>
    /// Ends the farm loan immediately through UnloanContract, then shows Info mode.
    /// </summary>
    public void RecallFromFarmButtonClickAction()
    {
        GameTransferService.UnloanContract(Player!, false);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }
    
    /// <summary>
    /// Buy, sell, loan-in and loan-out follow one pattern: start the matching negotiation in the
    /// transfer service, then switch the parent to the matching mode and rebuild it.
    /// </summary>
    public void BuyPlayerButtonClickAction()
    {
        GameTransferService.StartUserPlayerBuyNegotiation(Player);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.BuyPlayer;
        PlayerScreenModel.InitializeModel();
    }
    
    public void SellPlayerButtonClickAction()
    {
        GameTransferService.StartUserPlayerSellNegotiation(Player);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.SellPlayer;
        PlayerScreenModel.InitializeModel();
    }
    
    public void LoanInPlayerButtonClickAction()
    {
        GameTransferService.StartUserPlayerLoanInNegotiation(Player);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.LoanInPlayer;
        PlayerScreenModel.InitializeModel();
    }
    
    public void LoanOutPlayerButtonClickAction()
    {
        GameTransferService.StartUserPlayerLoanOutNegotiation(Player);
        
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.LoanOutPlayer;
        PlayerScreenModel.InitializeModel();
    }
    
    /// <summary>
    /// Unlike the other actions, recall-from-loan and terminate call no service here; they only
    /// switch the parent to RecallFromLoan or ReleasePlayer mode and rebuild it.
    /// </summary>
    public void RecallFromLoanButtonClickAction()
    {
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.RecallFromLoan;
        PlayerScreenModel.InitializeModel();
    }
    
    public void TerminateContractButtonClickAction()
    {
        PlayerScreenModel.ScreenMode = EPlayerScreenMode.ReleasePlayer;
        PlayerScreenModel.InitializeModel();
    }
}
