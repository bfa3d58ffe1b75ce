/*
 * Builds the view state for a panel where the user negotiates to buy a player on two fronts: the
 * selling club (offer and club patience) and the player (contract length and wage).
 * InitializeModel reads the user's buy negotiation for Player from GameDatabaseService and turns
 * its numbers into display strings, patience bars and button models. Each negotiate click calls
 * GameTransferService with the selected contract length and then rebuilds everything from the
 * updated negotiation. Confirming finishes the purchase and switches the owning PlayerScreenModel
 * back to Info mode, which its InitializeModel then redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;

namespace ELBELIA.UI;

public class PlayerScreen_BuyPlayerControlModel : BaseModel
{
    #region Members

    /// <summary>
    /// Owning screen; ConfirmButtonClickAction uses it to change the screen mode and rebuild it.
    /// </summary>
    private PlayerScreenModel _playerScreenModel;
    private RT.Database.Entities.GamePlayer _player;
    private int _clubPatience;
    private SolidColorBrush _clubPatienceBackgroundBrush;
    private LogoWithTextControlModel _clubControlModel;
    private string _offer;
    private string _currentOffer;
    private ButtonModel _negotiateClubButtonModel;
    private int _playerPatience;
    private SolidColorBrush _playerPatienceBackgroundBrush;
    /// <summary>
    /// Contract lengths offered to the user, rebuilt on every initialization.
    /// </summary>
    private SmartCollection<RT.Database.Common.GameContractYearWithText> _yearCollection;
    private RT.Database.Common.GameContractYearWithText _selectedYear;
    private string _wage;
    private string _currentWage;
    private ButtonModel _negotiatePlayerButtonModel;
    private Visibility _forbiddenVisibility;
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

    #region ClubPatience

    public int ClubPatience
    {
        get => _clubPatience;
        set => SetField(ref _clubPatience, value);
    }

    public SolidColorBrush ClubPatienceBackgroundBrush
    {
        get => _clubPatienceBackgroundBrush;
        set => SetField(ref _clubPatienceBackgroundBrush, value);
    }

    #endregion

    public LogoWithTextControlModel ClubControlModel
    {
        get => _clubControlModel;
        set => SetField(ref _clubControlModel, value);
    }

    public string Offer
    {
        get => _offer;
        set => SetField(ref _offer, value);
    }

    public string CurrentOffer
    {
        get => _currentOffer;
        set => SetField(ref _currentOffer, value);
    }

    public ButtonModel NegotiateClubButtonModel
    {
        get => _negotiateClubButtonModel;
        set => SetField(ref _negotiateClubButtonModel, value);
    }

    #region PlayerPatience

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

    #endregion

    public SmartCollection<RT.Database.Common.GameContractYearWithText> YearCollection
    {
        get => _yearCollection;
        set => SetField(ref _yearCollection, value);
    }

    /// <summary>
    /// Picking a length changes the negotiation, not just the display, so the wage shown always
    /// includes the bonus for that many years.
    /// </summary>
    public RT.Database.Common.GameContractYearWithText SelectedYear
    {
        get => _selectedYear;

        set
        {
            SetField(ref _selectedYear, value);

            // A null selection leaves the negotiation and CurrentWage untouched.
            if (_selectedYear == null) return;

            // The negotiation is fetched again on each change, and Years is written onto the
            // object the service returns, so later reads of that object see the new length.
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(Player);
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

    public ButtonModel NegotiatePlayerButtonModel
    {
        get => _negotiatePlayerButtonModel;
        set => SetField(ref _negotiatePlayerButtonModel, value);
    }

    public Visibility ForbiddenVisibility
    {
        get => _forbiddenVisibility;
        set => SetField(ref _forbiddenVisibility, value);
    }

    public ButtonModel ConfirmButtonModel
    {
        get => _confirmButtonModel;
        set => SetField(ref _confirmButtonModel, value);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Parameterless constructor leaves the panel collapsed and runs no initialization, so Player
    /// and every display value stay unset.
    /// </summary>
    public PlayerScreen_BuyPlayerControlModel()
    {
        Visibility = Visibility.Collapsed;
    }

    public PlayerScreen_BuyPlayerControlModel(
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
    /// Rebuilds every display value from the current negotiation; the click actions also call it
    /// after each negotiation step. The base-class lock makes a call that arrives while a rebuild
    /// is running return at once.
    /// </summary>
    public void InitializeModel()
    {
        if (IsInitializationLocked)
        {
            return;
        }

        LockInitialization();

        // Labels are packed in a fixed order for the view; the last one is the "no negotiation"
        // message, wrapped in parentheses.
        Language = new ValueTuple<string, string, string, string, string, string>(
            GameLanguageService.Get("interest"),
            GameLanguageService.Get("club"),
            GameLanguageService.Get("offer"),
            GameLanguageService.Get("length"),
            GameLanguageService.Get("wage"),
            $"({GameLanguageService.Get("no_negotiation-buy_player")})");

        var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(Player);

        // Main controls show only while both the club and the player still have patience. When
        // either reaches zero the alternative message appears instead.
        MainControlsVisibility = (negotiation.ClubPatience > 0 && negotiation.PlayerPatience > 0).ToVisibility();
        AlternativeControlsVisibility = (negotiation.ClubPatience == 0 || negotiation.PlayerPatience == 0).ToVisibility();

        // The bar shows used-up patience, while the brush is chosen from the remaining value. For
        // example, patience 30 gives a bar of 70.
        ClubPatience = 100 - (negotiation.ClubPatience);
        ClubPatienceBackgroundBrush = negotiation.ClubPatience.ToProgressBarBackgroundBrush();
        ClubControlModel = new LogoWithTextControlModel(negotiation.Club, "");
        // The earlier offer is shown in parentheses only when it differs from the current one;
        // otherwise the field is empty and only CurrentOffer appears.
        Offer = negotiation.Offer != negotiation.CurrentOffer ? $"({negotiation.Offer.ToMoneyString(false, false, true)})" : "";
        CurrentOffer = $"{negotiation.CurrentOffer.ToMoneyString(false, false, true)}";
        
        NegotiateClubButtonModel = new ButtonModel
        {
            Text = "🗘",
            TextSize = 22,
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
        };

        PlayerPatience = 100 - (negotiation.PlayerPatience);
        PlayerPatienceBackgroundBrush = negotiation.PlayerPatience.ToProgressBarBackgroundBrush();
        
        // Only 1, 2 and 3 year contracts are offered.
        var yearList = new List<RT.Database.Common.GameContractYearWithText>
        {
            new(1),
            new(2),
            new(3)
        };

        YearCollection = new SmartCollection<RT.Database.Common.GameContractYearWithText>(yearList);

        // negotiation.Years must be 1, 2 or 3, or First throws. Setting SelectedYear also runs its
        // setter, which writes the same Years back and sets CurrentWage.
        SelectedYear = yearList.First(x => x.Year == negotiation.Years);

        Wage = negotiation.Wage != negotiation.CurrentWage ? $"({negotiation.Wage.ToMoneyString(false, true, true)})" : "";

        // A rookie contract replaces the earlier-wage note with a rookie label and, below, hides
        // the player negotiate button.
        if (negotiation.IsRookieContract)
        {
            Wage = $"({GameLanguageService.Get("rookie_contract")})";
        }
        
        CurrentWage = negotiation.CurrentWageWithYearsBonus.ToMoneyString(false, true, true);

        NegotiatePlayerButtonModel = new ButtonModel
        {
            Text = "🗘",
            TextSize = 22,
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = (!negotiation.IsRookieContract).ToVisibility()
        };

        // The purchase is blocked when the user's finances are below the current offer. For
        // example, finances 1,000,000 and offer 1,200,000 give -200,000, so the forbidden note
        // shows; equal amounts are allowed.
        ForbiddenVisibility = (GameDatabaseService.User.Finances - negotiation.CurrentOffer < 0).ToVisibility();

        ConfirmButtonModel = new ButtonModel
        {
            Text = GameLanguageService.Get("buy_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            Visibility = (ForbiddenVisibility != Visibility.Visible).ToVisibility()
        };

        UnlockInitialization();
    }

    #endregion

    #region Click
    
    /// <summary>
    /// Needs SelectedYear to be set, which InitializeModel guarantees. The club is negotiated with
    /// the chosen length, then the panel is rebuilt to show the new offer and patience.
    /// </summary>
    public void NegotiateClubButtonClickAction()
    {
        RT.Services.GameTransferService.NegotiateUserPlayerBuyNegotiationWithClub(Player, SelectedYear.Year);
        
        InitializeModel();
    }

    /// <summary>
    /// Same flow as the club button, but the player side, and so the wage and player patience, are
    /// negotiated.
    /// </summary>
    public void NegotiatePlayerButtonClickAction()
    {
        RT.Services.GameTransferService.NegotiateUserPlayerBuyNegotiationWithPlayer(Player, SelectedYear.Year);

        InitializeModel();
    }

    /// <summary>
    /// Completes the purchase using the selected length, then returns the owning screen to Info
    /// mode and rebuilds it.
    /// </summary>
    public void ConfirmButtonClickAction()
    {
        RT.Services.GameTransferService.FinishUserPlayerBuyNegotiation(Player, SelectedYear.Year);

        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }

    #endregion
}
