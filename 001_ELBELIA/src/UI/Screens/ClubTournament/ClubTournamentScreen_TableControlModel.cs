/*
 * Builds one group's standings table in a club tournament. The parameterised constructor stores
 * the full statistics list, the tournament, the group, and the playoff and relegation counts.
 * InitializeModel then keeps only the entries for that tournament and group, orders them, and
 * creates one row per club with its position and the table-wide counts. The parameterless
 * constructor only hides the control and never initializes, so its collection stays null.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT.Database.Common;
    using ELBELIA.RT.Database.Entities;
    using ELBELIA.RT.Services;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using static ELBELIA.RT.Services.GameClubStatisticsService;

    public class ClubTournamentScreen_TableControlModel : BaseModel {
        #region Bindable Properties

        public List<GameClubStatistics> StatisticsList {
            get => _statisticsList;
            set => SetField(ref _statisticsList, value);
        }
        List<GameClubStatistics> _statisticsList;

        public EGameClubTournament Tournament {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }
        EGameClubTournament _tournament;

        public EGameTournamentGroup TournamentGroup {
            get => _tournamentGroup;
            set => SetField(ref _tournamentGroup, value);
        }
        EGameTournamentGroup _tournamentGroup;

        public int PlayoffCount {
            get => _playoffCount;
            set => SetField(ref _playoffCount, value);
        }
        int _playoffCount;

        public int RelegationCount {
            get => _relegationCount;
            set => SetField(ref _relegationCount, value);
        }
        int _relegationCount;

        public SmartCollection<ClubTournamentScreen_TableControl_ItemControlModel> ItemControlModelCollection {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }
        SmartCollection<ClubTournamentScreen_TableControl_ItemControlModel> _itemControlModelCollection;
        #endregion

        /// <summary>
        /// Gives a hidden placeholder for a group that has no table to show; no language strings or
        /// rows are built.
        /// </summary>
        public ClubTournamentScreen_TableControlModel() {
            Visibility = Visibility.Collapsed;
        }

        public ClubTournamentScreen_TableControlModel(List<GameClubStatistics> statisticsList, EGameClubTournament tournament, EGameTournamentGroup tournamentGroup, int playoffCount, int relegationCount) {
            Visibility = Visibility.Visible;
            StatisticsList = statisticsList;
            Tournament = tournament;
            TournamentGroup = tournamentGroup;
            PlayoffCount = playoffCount;
            RelegationCount = relegationCount;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) return;
            LockInitialization();

            // The header key is the group's enum name in lower case with a group_ prefix; the
            // remaining eight keys are the short column headings for the statistics.
            Language = (GameLanguageService.Get("group_" + TournamentGroup.ToString().ToLower()),
                GameLanguageService.Get("stats-gp-short"),
                GameLanguageService.Get("stats-w-short"),
                GameLanguageService.Get("stats-wo-short"),
                GameLanguageService.Get("stats-lo-short"),
                GameLanguageService.Get("stats-l-short"),
                GameLanguageService.Get("stats-gfa-short"),
                GameLanguageService.Get("stats-gpm-short"),
                GameLanguageService.Get("stats-tp-short"));

            // Filtering on both tournament and group lets callers pass statistics that cover more
            // than this group; every ordering flag is false here, unlike the playoff rounds.
            var statisticsList = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.Tournament == Tournament && x.TournamentGroup == TournamentGroup), false, false, false, false, false);
            var itemModelList = new List<ClubTournamentScreen_TableControl_ItemControlModel>();
            for (var i = 0; i < statisticsList.Count; i++) {
                // Each row receives its zero-based position together with the row count and the
                // playoff and relegation counts, so it can relate its position to the table size;
                // for example, the last of 10 clubs gets position 9 and count 10.
                itemModelList.Add(new ClubTournamentScreen_TableControl_ItemControlModel(i, statisticsList[i], statisticsList.Count, PlayoffCount, RelegationCount));
            }

            // A new collection is assigned instead of clearing the old one, and all rows arrive in
            // a single AddRange.
            ItemControlModelCollection = new SmartCollection<ClubTournamentScreen_TableControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemModelList);

            UnlockInitialization();
        }
    }
}
