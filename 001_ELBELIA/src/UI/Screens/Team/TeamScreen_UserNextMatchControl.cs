/*
 * Models the user's next-match panel on the team screen: the date, the opponent's crest and
 * colours, the opponent's name with its table position, and whether the user plays at home or
 * away. The opponent is the side that is not the user's club. Its position is found as in the club
 * match rows: the supplied list first, then its own league table, or its Champions League group
 * for main-stage matches. The parameterless constructor hides the panel, and the other shows and
 * builds it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
    public class TeamScreen_UserNextMatchControlModel : BaseModel
    {
        private GameClubMatch _match;
        private List<GameClubStatistics> _statisticsList;
        private string _dateLabel;
        private SolidColorBrush _clubOutBorder;
        private SolidColorBrush _clubInBorder;
        private byte[] _clubImage;
        private string _clubName;
        private string _homeAwayLabel;

        public GameClubMatch Match
        {
            get { return _match; }
            set { SetField(ref _match, value, nameof(Match)); }
        }

        public List<GameClubStatistics> StatisticsList
        {
            get => _statisticsList;
            set { SetField(ref _statisticsList, value, nameof(StatisticsList)); }
        }

        public string DateLabel
        {
            get { return _dateLabel; }
            set { SetField(ref _dateLabel, value, nameof(DateLabel)); }
        }

        public SolidColorBrush ClubOutBorder
        {
            get { return _clubOutBorder; }
            set { SetField(ref _clubOutBorder, value, nameof(ClubOutBorder)); }
        }

        public SolidColorBrush ClubInBorder
        {
            get { return _clubInBorder; }
            set { SetField(ref _clubInBorder, value, nameof(ClubInBorder)); }
        }

        public byte[] ClubImage
        {
            get { return _clubImage; }
            set { SetField(ref _clubImage, value, nameof(ClubImage)); }
        }

        public string ClubName
        {
            get { return _clubName; }
            set { SetField(ref _clubName, value, nameof(ClubName)); }
        }

        public string HomeAwayLabel
        {
            get { return _homeAwayLabel; }
            set { SetField(ref _homeAwayLabel, value, nameof(HomeAwayLabel)); }
        }

        #region Constructors

        /// <summary>
        /// Empty state: the panel is collapsed and Match is unset, so InitializeModel and
        /// ClubLinkClickAction must not be called on this instance.
        /// </summary>
        public TeamScreen_UserNextMatchControlModel()
        {
            this.Visibility = Visibility.Collapsed;
        }

        public TeamScreen_UserNextMatchControlModel(GameClubMatch match, List<GameClubStatistics> statisticsList)
        {
            this.Visibility = Visibility.Visible;
            Match = match;
            StatisticsList = statisticsList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Returns at once while the initialization lock is held.
            if (IsInitializationLocked) return;
            LockInitialization();
            Language = new LanguageModel<string>(GameLanguageService.Get("next_match"));
            DateLabel = Match.Date.ToDateString();
            // Unlike the match rows, the opponent is chosen by IsUserClub rather than by Id, so
            // this panel fits only the user's own club.
            var club = Match.HomeClub.IsUserClub ? Match.AwayClub : Match.HomeClub;
            var placement = 0;

            if (!(Match.League is null))
            {
                // The list position is the rank, so StatisticsList must be in table order. A
                // missing club gives -1 + 1 = 0, which falls back to the league lookup below.
                placement = StatisticsList.FindIndex(x => x.Club.Id == club.Id) + 1;

                if (placement == 0)
                {
                    // The opponent has no row in the supplied list, so it is ranked within its own
                    // league's ordered current-season statistics.
                    placement = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false).FindIndex(x => x.Club.Id == club.Id) + 1;
                }
            }
            else if (Match.Tournament == EGameClubTournament.ChampionsLeague && Match.Type == EGameClubMatch.MainStage)
            {
                // Ranks the opponent within its Champions League group. Any other non-league match
                // leaves placement at 0 and the name without a number.
                placement = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(Match.Tournament, GameDatabaseService.Constants.CurrentSeasonYear).Where(x => x.TournamentGroup == club.ChampionsLeagueTournamentGroup), false, false, false, false, false).FindIndex(x => x.Club.Id == club.Id) + 1;
            }

            // The opponent's foreground colour becomes the outer border and its background colour
            // the inner one.
            ClubOutBorder = club.ForegroundColorBrush;
            ClubInBorder = club.BackgroundColorBrush;
            ClubImage = club.Image;
            // A rank of 4 gives "Name (4.)", and a rank of 0 gives just the name.
            ClubName = placement > 0 ? $"{club.CurrentName} ({placement}.)" : $"{club.CurrentName}";
            // Uses the full-word home and away labels, whereas the match rows use the short forms.
            HomeAwayLabel = Match.HomeClub.IsUserClub ? GameLanguageService.Get("home") : GameLanguageService.Get("away");
            UnlockInitialization();
        }

        public void ClubLinkClickAction()
        {
            // Recomputes the opponent with the same rule as InitializeModel instead of storing it.
            var club = Match.HomeClub.IsUserClub ? Match.AwayClub : Match.HomeClub;

            // When the opponent is flagged as the user's club, the user's active roster mode opens
            // instead of the generic club roster keyed by Id.
            if (club.IsUserClub)
            {
                GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
            }
            else
            {
                GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", club.Id);
            }
        }

        #endregion
    }
}
