/*
 * Builds the view state for negotiating a new or extended contract directly with the user's
 * player: contract length, wage and the player's patience. InitializeModel reads the contract
 * negotiation from GameDatabaseService and turns it into strings, a patience bar and buttons.
 * Negotiating calls GameTransferService with the selected length and rebuilds the panel, while
 * confirming finishes the contract and returns the owning screen to Info mode. Changing the
 * selected length updates the stored negotiation's Years right away.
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

namespace ELBELIA.UI;

public class PlayerScreen_SignPlayerControlModel : BaseModel
{
    #region Members

    private PlayerScreenModel _playerScreenModel;
    private RT.Database.Entities.GamePlayer _player;
    /// <summary>
    /// Offered contract lengths; they are new objects on each build, so the selection is matched by
    /// Year and not by reference.
    /// </summary>
    private SmartCollection<GameContractYearWithText> _yearList;
    private GameContractYearWithText _selectedYear;
    private string _wage;
    private string _currentWage;
    private int _playerPatience;
    private SolidColorBrush _playerPatienceBackgroundBrush;
    private ButtonModel _negotiateButtonModel;
    private ButtonModel _confirmButtonModel;
    
    #endregion

    #region Properties

    public PlayerScreenModel PlayerScreenModel
    {
        get => _playerScreenModel;
        set => SetField(ref _playerScreenModel, value);
    }

    public RT.Database.Entities.GamePlayer Player
    {
        get => _player;
        set => SetField(ref _player, value);
    }

    public SmartCollection<GameContractYearWithText> YearList
    {
        get => _yearList;
        set => SetField(ref _yearList, value);
    }

    /// <summary>
    /// A new length is written into the negotiation object the service returns, and the displayed
    /// wage is recalculated with that length's bonus.
    /// </summary>
    public GameContractYearWithText SelectedYear
    {
        get => _selectedYear;

        set
        {
            SetField(ref _selectedYear, value);

            // A null selection, for example while the view swaps YearList, leaves the negotiation
            // and wage unchanged.
            if (_selectedYear == null) return;

            var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(Player);
            negotiation.Years = _selectedYear.Year;

            CurrentWage = negotiation.CurrentWageWithYearsBonus.ToMoneyString(false, true, true);
        }
    }

    public string Wage
    {
        get => _wage;
        set => SetField(ref _wage, value);
    }

    public string CurrentWage
    {
        get => _currentWage;
        set => SetField(ref _currentWage, value);
    }

    public int PlayerPatience
    {
        get => _playerPatience;
        set => SetField(ref _playerPatience, value);
    }

    public SolidColorBrush PlayerPatienceBackgroundBrush
    {
        get => _playerPatienceBackgroundBrush;
        set => SetField(ref _playerPatienceBackgroundBrush, value);
    }

    public ButtonModel NegotiateButtonModel
    {
        get => _negotiateButtonModel;
        set => SetField(ref _negotiateButtonModel, value);
    }

    public ButtonModel ConfirmButtonModel
    {
        get => _confirmButtonModel;
        set => SetField(ref _confirmButtonModel, value);
    }

    #endregion

    #region Constructors

    public PlayerScreen_SignPlayerControlModel()
    {
        Visibility = Visibility.Collapsed;
    }

    public PlayerScreen_SignPlayerControlModel(
        PlayerScreenModel playerScreenModel,
        RT.Database.Entities.GamePlayer player)
    {
        Visibility = Visibility.Visible;

        PlayerScreenModel = playerScreenModel;
        Player = player;

        InitializeModel();
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Rebuilds all display values from the current contract negotiation. The base-class lock makes
    /// a call that arrives while a rebuild is running return at once.
    /// </summary>
    public void InitializeModel()
    {
        if (IsInitializationLocked)
        {
            return;
        }

        LockInitialization();

        Language = new ValueTuple<string, string, string, string>(
            GameLanguageService.Get("interest"),
            GameLanguageService.Get("length"), 
            GameLanguageService.Get("wage"),
            GameLanguageService.Get("no_negotiation-sign_extend_contract"));
        
        var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(Player);

        // Once the player's patience reaches zero, the input controls are replaced by the "no
        // negotiation" message.
        MainControlsVisibility = (negotiation.PlayerPatience > 0).ToVisibility();
        AlternativeControlsVisibility = (negotiation.PlayerPatience == 0).ToVisibility();

        // The earlier wage is shown in parentheses only when it differs from the current one, and
        // a rookie contract replaces it with a rookie label.
        Wage = negotiation.Wage != negotiation.CurrentWage ? $"({negotiation.Wage.ToMoneyString(false, true, true)})" : "";

        if (negotiation.IsRookieContract)
        {
            Wage = $"({GameLanguageService.Get("rookie_contract")})";
        }

        // Set here and again by the SelectedYear setter below, with the same negotiation values.
        CurrentWage = negotiation.CurrentWageWithYearsBonus.ToMoneyString(false, true, true);

        YearList =
        [
            new GameContractYearWithText(1),
            new GameContractYearWithText(2),
            new GameContractYearWithText(3)
        ];

        // negotiation.Years must be 1, 2 or 3, or First throws.
        SelectedYear = YearList.First(x => x.Year == negotiation.Years);

        // The bar shows used-up patience: remaining patience 40 gives a bar of 60.
        PlayerPatience = 100 - (negotiation.PlayerPatience);
        PlayerPatienceBackgroundBrush = negotiation.PlayerPatience.ToProgressBarBackgroundBrush();

        NegotiateButtonModel = new ButtonModel
        {
            Text = "🗘",
            TextSize = 22,
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = (!negotiation.IsRookieContract).ToVisibility()
        };

        ConfirmButtonModel = new ButtonModel
        {
            Text = GameLanguageService.Get("sign_contract"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
        };

        UnlockInitialization();
    }

    #endregion

    #region Click

    /// <summary>
    /// Negotiates using the currently selected length, then rebuilds so the new wage and patience
    /// show.
    /// </summary>
    public void NegotiateButtonClickAction()
    {
        RT.Services.GameTransferService.NegotiateUserPlayerContractNegotiation(Player, SelectedYear.Year);
        
        InitializeModel();
    }

    /// <summary>
    /// Signs the contract with the selected length, then switches the owning screen to Info mode
    /// and rebuilds it.
    /// </summary>
    public void ConfirmButtonClickAction()
    {
        RT.Services.GameTransferService.FinishUserPlayerContractNegotiation(Player, SelectedYear.Year);

        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }

    #endregion
}
