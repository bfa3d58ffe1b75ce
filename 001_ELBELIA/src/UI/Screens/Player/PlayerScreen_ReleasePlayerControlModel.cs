/*
 * Prepares a confirmation panel for ending the contract of the user's player, showing what ending
 * it will cost. InitializeModel works out the expense from the player's contract wage and length
 * and sets up cancel and confirm buttons. Confirming calls GameTransferService.TerminateContract
 * and returns the owning screen to Info mode.
 */
using System;
using ELBELIA.RT.Database.Common;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;

namespace ELBELIA.UI;

public class PlayerScreen_ReleasePlayerControlModel : BaseModel
{
    #region Members

    private PlayerScreenModel _playerScreenModel;
    private RT.Database.Entities.GamePlayer _player;
    private ButtonModel _cancelButtonModel;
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
    #region Buttons

    public ButtonModel CancelButtonModel
    {
        get => _cancelButtonModel;
        set => SetField(ref _cancelButtonModel, value);
    }

    public ButtonModel ConfirmButtonModel
    {
        get => _confirmButtonModel;
        set => SetField(ref _confirmButtonModel, value);
    }

    #endregion

    #endregion

    #region Constructors

    public PlayerScreen_ReleasePlayerControlModel()
    {
        Visibility = Visibility.Collapsed;
    }

    public PlayerScreen_ReleasePlayerControlModel(PlayerScreenModel playerScreenModel, RT.Database.Entities.GamePlayer player)
    {
        Visibility = Visibility.Visible;

        PlayerScreenModel = playerScreenModel;
        Player = player;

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

        // In leagues on the NHL schedule, the cost covers 12 wage payments for each remaining
        // contract year; in any other league it is a flat 3 payments. For example, an NHL player
        // with 2 years at 10,000 gives duration 24 and total 240,000.
        var duration = Player.ContractClub.League.Schedule == EGameLeagueSchedule.NHL ? Player.ContractYears * 12 : 3;
        var totalWage = Player.ContractWage * duration;
        // Negated so the view displays the total as an outgoing amount.
        var expenses = (-1 * totalWage).ToMoneyString(false, false, true);
        // The NHL breakdown divides duration by 12 to get back the year count, for example "(2 x
        // 12 x 10,000)"; other leagues show "(3 x wage)".
        var expensesDescription = Player.ContractClub.League.Schedule == EGameLeagueSchedule.NHL ? $"({duration / 12} x 12 x {Player.ContractWage.ToMoneyString(false, false, true)})" : $"({duration} x {Player.ContractWage.ToMoneyString(false, false, true)})";
        
        Language = new ValueTuple<string, string, string>(
            GameLanguageService.Get("expenses"), 
            $"{expenses}",
            $"{expensesDescription}");

        CancelButtonModel = new ButtonModel
        {
            Text = GameLanguageService.Get("cancel"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
        };

        ConfirmButtonModel = new ButtonModel
        {
            Text = Player.CurrentClub.League.Schedule == EGameLeagueSchedule.NHL ? GameLanguageService.Get("contract_buyout") : GameLanguageService.Get("terminate_contract"),
            DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
            LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
        };

        UnlockInitialization();
    }

    #endregion

    #region Click

    /// <summary>
    /// Ends the contract through the transfer service, then switches the owning screen back to Info
    /// mode and rebuilds it.
    /// </summary>
    public void ConfirmButtonClickAction()
    {
        RT.Services.GameTransferService.TerminateContract(Player);

        PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
        PlayerScreenModel.InitializeModel();
    }

    #endregion
}
