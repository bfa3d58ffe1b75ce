/*
 * Builds one row of a nation's match list: the date, a short home/away label, and a logo-with-text
 * model naming the opponent with its group position. The opponent is the side that is not Nation.
 * Its position is computed from the supplied statistics list, narrowed to the opponent's own world
 * championship tournament and group and then ordered.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.UI
{
    public class TeamScreen_NationMatchesControl_ItemControlModel : BaseModel
    {
        private int _index;
        private GameNation _nation;
        private GameNationMatch _match;
        private List<GameNationStatistics> _statisticsList;
        private string _dateLabel;
        private string _homeAwayLabel;
        private LogoWithTextControlModel _nationControlModel;

        public int Index
        {
            get { return _index; }
            set { SetField(ref _index, value, nameof(Index)); }
        }

        public GameNation Nation
        {
            get { return _nation; }
            set { SetField(ref _nation, value, nameof(Nation)); }
        }

        public GameNationMatch Match
        {
            get { return _match; }
            set { SetField(ref _match, value, nameof(Match)); }
        }

        public List<GameNationStatistics> StatisticsList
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

        public LogoWithTextControlModel NationControlModel
        {
            get { return _nationControlModel; }
            set { SetField(ref _nationControlModel, value, nameof(NationControlModel)); }
        }

        #region Constructors

        public TeamScreen_NationMatchesControl_ItemControlModel(int index, GameNation nation, GameNationMatch match, List<GameNationStatistics> statisticsList)
        {
            Index = index;
            Nation = nation;
            Match = match;
            StatisticsList = statisticsList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Guard against re-entry: while the lock is held, the call returns without touching
            // the labels.
            if (IsInitializationLocked) return;
            LockInitialization();

            DateLabel = Match.Date.ToDateString();
            // Home/away is decided by comparing Ids with this row's Nation, so the label works for
            // any nation's fixtures.
            HomeAwayLabel = Match.HomeNation.Id == Nation.Id ? GameLanguageService.Get("home-short") : GameLanguageService.Get("away-short");

            // The opponent is the away nation when Nation plays at home, and otherwise the home
            // nation.
            var nation = Match.HomeNation.Id == Nation.Id ? Match.AwayNation : Match.HomeNation;
            // Filtering by the opponent's tournament and group means the rank counts within that
            // group only. FindIndex returns -1 when there is no row, and the +1 turns index 0 into
            // rank 1 and index 2 into rank 3.
            var placement = GameNationStatisticsService.OrderStatistics(StatisticsList.Where(x => x.Tournament == nation.WorldChampionshipTournament && x.TournamentGroup == nation.WorldChampionshipTournamentGroup).ToList(), false, false, false).FindIndex(x => x.Nation.Id == nation.Id) + 1;

            // Unlike the club row, the number is always appended, so rank 2 gives "Name (2.)".
            NationControlModel = new LogoWithTextControlModel(nation, $"{nation.CurrentName} ({placement}.)", false, false, 1d);

            UnlockInitialization();
        }

        #endregion
    }
}
