/*
 * Builds one row of a club's match list: the date, a short home/away label, and a logo-with-text
 * model for the opponent, with the opponent's table position when one is found. For a league
 * match, the position comes from the supplied statistics list, or else from the opponent's own
 * league table. For a Champions League main-stage match, it comes from the opponent's group table.
 * A position of 0 means no rank was found.
 */
using System.Linq;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;

namespace ELBELIA.UI
{
    public class TeamScreen_ClubMatchesControl_ItemControlModel : BaseModel
    {
        private int _index;
        private GameClub _club;
        private GameClubMatch _match;
        private List<GameClubStatistics> _statisticsList;
        private string _dateLabel;
        private string _homeAwayLabel;
        private LogoWithTextControlModel _clubControlModel;

        public int Index
        {
            get { return _index; }
            set { SetField(ref _index, value, nameof(Index)); }
        }

        public GameClub Club
        {
            get { return _club; }
            set { SetField(ref _club, value, nameof(Club)); }
        }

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

        public string HomeAwayLabel
        {
            get { return _homeAwayLabel; }
            set { SetField(ref _homeAwayLabel, value, nameof(HomeAwayLabel)); }
        }

        public LogoWithTextControlModel ClubControlModel
        {
            get { return _clubControlModel; }
            set { SetField(ref _clubControlModel, value, nameof(ClubControlModel)); }
        }

        #region Constructors

        public TeamScreen_ClubMatchesControl_ItemControlModel(int index, GameClub club, GameClubMatch match, List<GameClubStatistics> statisticsList)
        {
            Index = index;
            Club = club;
            Match = match;
            StatisticsList = statisticsList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Returns early while the initialization lock is held, leaving the labels as they are.
            if (IsInitializationLocked) return;
            LockInitialization();

            DateLabel = Match.Date.ToDateString();
            // Compares Ids with the Club this row belongs to, not with the user's club, so the
            // label is right for any club's schedule.
            HomeAwayLabel = Match.HomeClub.Id == Club.Id ? GameLanguageService.Get("home-short") : GameLanguageService.Get("away-short");

            // The opponent is whichever side is not Club: if Club is the home side, the away club
            // is taken, otherwise the home club.
            var club = Match.HomeClub.Id == Club.Id ? Match.AwayClub : Match.HomeClub;
            var placement = 0;

            if (!(Match.League is null))
            {
                // The position in StatisticsList is used directly as the rank, so that list must
                // already be in table order. FindIndex gives -1 when the club is absent, so
                // placement becomes 0, and index 2 becomes rank 3.
                placement = StatisticsList.FindIndex(x => x.Club.Id == club.Id) + 1;

                if (placement == 0)
                {
                    // The opponent has no row in the supplied list, so it is ranked within its own
                    // league's current-season statistics after OrderStatistics sorts them.
                    placement = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false).FindIndex(x => x.Club.Id == club.Id) + 1;
                }
            }
            else if (Match.Tournament == EGameClubTournament.ChampionsLeague && Match.Type == EGameClubMatch.MainStage)
            {
                // Only statistics rows from the opponent's Champions League group are ordered, so
                // the rank counts within that group. Any other non-league match keeps placement at
                // 0.
                placement = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(Match.Tournament, GameDatabaseService.Constants.CurrentSeasonYear).Where(x => x.TournamentGroup == club.ChampionsLeagueTournamentGroup), false, false, false, false, false).FindIndex(x => x.Club.Id == club.Id) + 1;
            }

            // A rank of 3 gives "Name (3.)", and a rank of 0 gives just the name.
            ClubControlModel = new LogoWithTextControlModel(club, placement > 0 ? $"{club.CurrentName} ({placement}.)" : $"{club.CurrentName}", false, false, 1d);

            UnlockInitialization();
        }

        #endregion

    }
}
