/*
 * Fills a player screen's basic-info panel from one GamePlayer. The constructor stores the player
 * and calls InitializeModel, which turns the player's data into display strings, brushes, link
 * visibilities and a nation logo model through conversion helpers. The three click actions
 * navigate to the player's Info screen or open one of two external profile pages with the system's
 * default handler.
 */
using System.Diagnostics;
using ELBELIA.RT.Database.Common;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI;

public class PlayerScreen_BasicInfoControlModel : BaseModel
{
    private GamePlayer? _player;

    private Visibility _playerWikiLinkVisibility;
    
    private Visibility _playerEliteProspectsLinkVisibility;

    private string _playerId;

    private SolidColorBrush? _playerQualityBackgroundBrush;

    private string _playerPosition;

    private string _playerSurnameAndName;

    private string _playerAge;

    private string _playerQuality;

    private string _playerCondition;
    
    private SolidColorBrush? _playerConditionForegroundBrush;

    private SolidColorBrush? _playerConditionBackgroundBrush;
    
    private string _playerForm;

    private LogoWithTextControlModel? _nationControlModel;
    
    public GamePlayer? Player
    {
        get => _player;
        set => SetField(ref _player, value);
    }

    public Visibility PlayerWikiLinkVisibility
    {
        get => _playerWikiLinkVisibility;
        set => SetField(ref _playerWikiLinkVisibility, value);
    }
    
    public Visibility PlayerEliteProspectsLinkVisibility
    {
        get => _playerEliteProspectsLinkVisibility;
        set => SetField(ref _playerEliteProspectsLinkVisibility, value);
    }

    public string PlayerId
    {
        get => _playerId;
        set => SetField(ref _playerId, value);
    }

    public SolidColorBrush? PlayerQualityBackgroundBrush
    {
        get => _playerQualityBackgroundBrush;
        set => SetField(ref _playerQualityBackgroundBrush, value);
    }

    public string PlayerPosition
    {
        get => _playerPosition;
        set => SetField(ref _playerPosition, value);
    }

    public string PlayerSurnameAndName
    {
        get => _playerSurnameAndName;
        set => SetField(ref _playerSurnameAndName, value);
    }

    public string PlayerAge
    {
        get => _playerAge;
        set => SetField(ref _playerAge, value);
    }

    public string PlayerQuality
    {
        get => _playerQuality;
        set => SetField(ref _playerQuality, value);
    }

    public string PlayerCondition
    {
        get => _playerCondition;
        set => SetField(ref _playerCondition, value);
    }
    
    public SolidColorBrush? PlayerConditionForegroundBrush
    {
        get => _playerConditionForegroundBrush;
        set => SetField(ref _playerConditionForegroundBrush, value);
    }
    
    public SolidColorBrush? PlayerConditionBackgroundBrush
    {
        get => _playerConditionBackgroundBrush;
        set => SetField(ref _playerConditionBackgroundBrush, value);
    }

    public string PlayerForm
    {
        get => _playerForm;
        set => SetField(ref _playerForm, value);
    }

    public LogoWithTextControlModel? NationControlModel
    {
        get => _nationControlModel;
        set => SetField(ref _nationControlModel, value);
    }
    
    public PlayerScreen_BasicInfoControlModel(GamePlayer? player)
    {
        Player = player;
        
        InitializeModel();
    }

    public void InitializeModel()
    {
        // Returns without work while IsInitializationLocked is true; LockInitialization and
        // UnlockInitialization bracket the rebuild.
        if (IsInitializationLocked)
        {
            return;
        }
        
        LockInitialization();
        
        Language = new LanguageModel<string>(GameLanguageService.Get("basic_info"));
        
        // Player must be non-null from here on. The wiki link is hidden when WikiKey is null or
        // empty, and the EliteProspects link when the player is Generated.
        PlayerWikiLinkVisibility = (!string.IsNullOrEmpty(Player!.WikiKey)).ToVisibility();
        PlayerEliteProspectsLinkVisibility = (!Player.Generated).ToVisibility();
        PlayerId = Player!.Id!;
        PlayerQualityBackgroundBrush = Player.ToQualityBackgroundBrush();
        PlayerPosition = Player.ToLocalizedPosition();
        // In debug mode the potential is appended in parentheses: a SurnameAndName of "S" with
        // Potential 80 shows "S (80)".
        PlayerSurnameAndName = Player!.SurnameAndName + (GameSettingsService.Debug ? $" ({Player.Potential})" : "");
        // A RetiredSeasonYear of 0 is treated as still active and shows the age with birthday; any
        // other value shows the retired age text.
        PlayerAge = Player!.RetiredSeasonYear == 0 ? Player!.ToAgeWithBirthdayString() : Player!.ToRetiredAgeString();
        // Players of type PassiveUserClub show the potential text instead of the visible quality.
        PlayerQuality = Player.Type != EGamePlayer.PassiveUserClub ? Player!.ToVisibleQualityString() : Player!.ToPotentialString();
        PlayerCondition = Player!.ToConditionString();
        PlayerConditionForegroundBrush = Player!.ToConditionForegroundBrush();
        PlayerConditionBackgroundBrush = Player!.ToConditionBackgroundBrush();
        PlayerForm = Player!.ToFormString();
        
        NationControlModel = new(Player.Nation, "", true, false, 1d);
        
        UnlockInitialization();
    }
    
    public void PlayerLinkClickAction()
    {
        // Reopens the Player screen in Info mode for this player; a null Id is passed as an empty
        // string.
        GameScreenService.MoveToScreen(EGameScreen.Player, $"{(EPlayerScreenMode.Info).ToString()}", Player!.Id ?? "");
    }
    
    public void PlayerWikiLinkClickAction()
    {
        // UseShellExecute is true so the shell opens the address with its default handler; a null
        // WikiKey is appended as an empty string.
        Process.Start(new ProcessStartInfo("https://en.wikipedia.org/wiki/" + (Player!.WikiKey ?? "")) { UseShellExecute = true });
    }
    
    public void PlayerEliteProspectsLinkClickAction()
    {
        // Works like the wiki link, but the player's Key forms the end of the address, and a null
        // Key becomes an empty string.
        Process.Start(new ProcessStartInfo("https://www.eliteprospects.com/player/" + (Player!.Key ?? "")) { UseShellExecute = true });
    }
}
