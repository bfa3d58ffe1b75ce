/*
 * Holds the view state for one row of the sell-offer table: the bidding club, its offer, its
 * patience, and negotiate and sell buttons. Both click actions pass this row's own Negotiation
 * object to GameTransferService. Negotiating rebuilds just this row, unless the club's patience
 * drops to zero, in which case the whole owning screen is rebuilt in SellPlayer mode. Selling
 * finishes the deal and returns the screen to Info mode.
 */
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;

namespace ELBELIA.UI;

public class PlayerScreen_SellPlayerTableControl_ItemControlModel : BaseModel
{
    #region Members

    private PlayerScreenModel _playerScreenModel;
    private int _index;
    private RT.Database.Entities.GamePlayer _player;
    private RT.Database.Entities.GameUserPlayerSellNegotiation _negotiation;
    private int _clubPatience;
    private SolidColorBrush _clubPatienceBackgroundBrush;
    private LogoWithTextControlModel _clubControlModel;
    private string _offer;
    private string _currentOffer;
    private ButtonModel _negotiateButtonModel;
    private ButtonModel _confirmButtonModel;
    private SolidColorBrush _backgroundBrush;

    #endregion

    #region Properties

    public PlayerScreenModel PlayerScreenModel
    {
        get => _playerScreenModel;
        set => SetField(ref _playerScreenModel, value);
    }

    /// <summary>
    /// 1-based position in the table; odd numbers get the light background and even numbers the
    /// dark one.
    /// </summary>
    public int Index
    {
        get => _index;
        set => SetField(ref _index, value);
    }

    public RT.Database.Entities.GamePlayer Player
    {
        get => _player;
        set => SetField(ref _player, value);
    }

    /// <summary>
    /// The negotiation this row displays and acts on; the click actions pass this same object to
    /// the transfer service.
    /// </summary>
    public RT.Database.Entities.GameUserPlayerSellNegotiation Negotiation
    {
        get => _negotiation;
        set => SetField(ref _negotiation, value);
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

    public LogoWithTextControlModel ClubControlModel
    {
        get => _clubControlModel;
        set => SetField(ref _clubControlModel, value);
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

    public SolidColorBrush BackgroundBrush
    {
        get => _backgroundBrush;
        set => SetField(ref _backgroundBrush, value);
    }

    #endregion

    #region Constructors

    public PlayerScreen_SellPlayerTableControl_ItemControlModel()
    {
        Visibility = Visibility.Collapsed;
    }

    public PlayerScreen_SellPlayerTableControl_ItemControlModel(
        PlayerScreenModel playerScreenModel,
        int index,
        RT.Database.Entities.GamePlayer player,
        RT.Database.Entities.GameUserPlayerSellNegotiation negotiation)
    {
        Visibility = Visibility.Visible;

        PlayerScreenModel = playerScreenModel;
        Index = index;
        Player = player;
        Negotiation = negotiation;

        InitializeModel();
    }

    #endregion

    #region Initialization

    public void InitializeModel()
    {
        if (IsInitializationLocked)
        {
            return;
        }

        LockInitialization();

        // The bar shows how much patience is used up: remaining patience 25 gives a bar of 75. The
        // brush is chosen from the remaining value.
        ClubPatience = 100 - (Negotiation.ClubPatience);
        ClubPatienceBackgroundBrush = Negotiation.ClubPatience.ToProgressBarBackgroundBrush();
        ClubControlModel = new LogoWithTextControlModel(Negotiation.Club, "");
        // The earlier offer is shown in parentheses only when the club has changed it; otherwise
        // only CurrentOffer is displayed.
        Offer = Negotiation.Offer != Negotiation.CurrentOffer ? $"({Negotiation.Offer.ToMoneyString(false, false, true)})" : "";
        CurrentOffer = $"{Negotiation.CurrentOffer.ToMoneyString(false, false, true)}";

        NegotiateButtonModel = new ButtonModel
        {
            Text = "🗘",
            TextSize = 22,
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
        };

        ConfirmButtonModel = new ButtonModel
        {
            Text = RT.Services.GameLanguageService.Get("sell_player"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
        };

        // For example, Index 1 and 3 are light and Index 2 is dark, which gives the table its
        // striped look.
        BackgroundBrush = (Index % 2) != 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

        UnlockInitialization();
    }

    #endregion

    #region Click

    /// <summary>
    /// After negotiating, ClubPatience is read from the same Negotiation object handed to the
    /// service. A club that has run out of patience makes the whole sell screen rebuild rather than
    /// just this row.
    /// </summary>
    public void NegotiateButtonClickAction()
    {
        RT.Services.GameTransferService.NegotiateUserPlayerSellNegotiation(Player, Negotiation);

        if (Negotiation.ClubPatience == 0)
        {
            PlayerScreenModel.ScreenMode = EPlayerScreenMode.SellPlayer;
            PlayerScreenModel.InitializeModel();
            return;
        }

        // With patience left, only this row is refreshed to show the new offer and patience.
        InitializeModel();
    }

    /// <summary>
    /// Sells to this row's club, then sends the owning screen back to Info mode and rebuilds it.
    /// </summary>
    public void ConfirmButtonClickAction()
    {
        RT.Services.GameTransferService.FinishUserPlayerSellNegotiation(Player, Negotiation);

        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }

    #endregion
}
