/*
 * Builds two view models for the team screen. One shows a league and a club side by side, copying
 * brushes, images and names from the given entities once during initialization. Its link clicks
 * become screen moves, either by id or by roster mode. The other offers two buttons that make
 * computer draft picks. These are enabled only on draft day in an NHL user league when the first
 * pick of the current season belongs to another club. Each click runs a draft service call and
 * then opens the team screen in draft mode.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    #region TeamScreen
    public class TeamScreen_ClubAndLeagueControlModel : BaseModel
    {
        private GameLeague _league;
        public GameLeague League { get { return _league; } set { SetField(ref _league, value); } }

        private GameClub _club;
        public GameClub Club { get { return _club; } set { SetField(ref _club, value); } }

        private SolidColorBrush _leagueOutBorder;
        public SolidColorBrush LeagueOutBorder { get { return _leagueOutBorder; } set { SetField(ref _leagueOutBorder, value); } }

        private SolidColorBrush _leagueInBorder;
        public SolidColorBrush LeagueInBorder { get { return _leagueInBorder; } set { SetField(ref _leagueInBorder, value); } }

        private byte[] _leagueImage;
        public byte[] LeagueImage { get { return _leagueImage; } set { SetField(ref _leagueImage, value); } }

        private string _leagueName;
        public string LeagueName { get { return _leagueName; } set { SetField(ref _leagueName, value); } }

        private SolidColorBrush _clubOutBorder;
        public SolidColorBrush ClubOutBorder { get { return _clubOutBorder; } set { SetField(ref _clubOutBorder, value); } }

        private SolidColorBrush _clubInBorder;
        public SolidColorBrush ClubInBorder { get { return _clubInBorder; } set { SetField(ref _clubInBorder, value); } }

        private byte[] _clubImage;
        public byte[] ClubImage { get { return _clubImage; } set { SetField(ref _clubImage, value); } }

        private string _clubName;
        public string ClubName { get { return _clubName; } set { SetField(ref _clubName, value); } }

        /// <summary>
        /// This form stays collapsed and never initializes, so League and Club stay null and the
        /// link actions apply only to instances made by the other constructor.
        /// </summary>
        public TeamScreen_ClubAndLeagueControlModel() : base()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// League and Club are assigned before InitializeModel, which reads both.
        /// </summary>
        public TeamScreen_ClubAndLeagueControlModel(GameLeague league, GameClub club) : base()
        {
            Visibility = Visibility.Visible;
            League = league;
            Club = club;
            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("league") + "/" + GameLanguageService.Get("club"));

            // League borders take the league's nation colors, while club borders take the club's
            // own colors; League.Nation and Club must be non-null here.
            LeagueOutBorder = League.Nation.ForegroundColorBrush;
            LeagueInBorder = League.Nation.BackgroundColorBrush;
            LeagueImage = League.Image;
            LeagueName = League.CurrentName;

            ClubOutBorder = Club.ForegroundColorBrush;
            ClubInBorder = Club.BackgroundColorBrush;
            ClubImage = Club.Image;
            ClubName = Club.CurrentName;

            UnlockInitialization();
        }

        public void ClubLinkClickAction()
        {
            // The user's own club opens in RosterUserClubActive mode with no id. Any other club
            // opens in RosterClub mode with its Id passed as an extra argument.
            if (Club.IsUserClub)
                GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
            else
                GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", Club.Id);
        }

        public void LeagueLinkClickAction()
        {
            // The League screen receives the league Id formatted as text.
            GameScreenService.MoveToScreen(EGameScreen.League, $"{League.Id}");
        }
    }
    public class TeamScreen_DraftMenuControlModel : BaseModel
    {
        private ButtonModel _draftOneButtonModel;
        public ButtonModel DraftOneButtonModel { get { return _draftOneButtonModel; } set { SetField(ref _draftOneButtonModel, value); } }

        private ButtonModel _draftMoreButtonModel;
        public ButtonModel DraftMoreButtonModel { get { return _draftMoreButtonModel; } set { SetField(ref _draftMoreButtonModel, value); } }

        /// <summary>
        /// InitializeModel runs only when the menu is visible. A hidden menu therefore queries no
        /// draft picks, and its button models stay null.
        /// </summary>
        public TeamScreen_DraftMenuControlModel(Visibility visibility) : base()
        {
            Visibility = visibility;
            if (visibility == Visibility.Visible)
            {
                InitializeModel();
            }
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("draft"));
            // Only the first pick in the current season's list is checked; it is null when the
            // list is empty.
            var firstPick = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear).FirstOrDefault();

            // Both buttons share one enabling rule: it is draft day, the user's league IsNHL, a
            // first pick exists, and that pick's CurrentClub is not the user's. Because firstPick
            // != null is tested before CurrentClub is read, an empty list disables the buttons
            // rather than throwing.
            DraftOneButtonModel = new ButtonModel() { Text= GameLanguageService.Get("do_draft_one_ai"), DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"), IsEnabled = GameDatabaseService.Constants.IsDraftDay && GameDatabaseService.User.Club.League.IsNHL && firstPick != null && firstPick.CurrentClub.IsUserClub == false };
            DraftMoreButtonModel = new ButtonModel() { Text= GameLanguageService.Get("do_draft_more_ai"), DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"), IsEnabled = GameDatabaseService.Constants.IsDraftDay && GameDatabaseService.User.Club.League.IsNHL && firstPick != null && firstPick.CurrentClub.IsUserClub == false  };

            UnlockInitialization();
        }

        public void DraftOneButtonClickAction()
        {
            // The pick is made before the move, so the draft-mode team screen opens after the
            // draft service call has finished.
            GameDraftService.ManualComputerDraftOne();
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Draft}");
        }

        public void DraftMoreButtonClickAction()
        {
            // Follows the same order as the single-pick action, but calls ManualComputerDraftMore.
            GameDraftService.ManualComputerDraftMore();
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Draft}");
        }
    }
    #endregion
}
