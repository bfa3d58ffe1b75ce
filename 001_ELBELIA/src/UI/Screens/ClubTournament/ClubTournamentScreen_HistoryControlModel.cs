/*
 * Builds the honours list of a club tournament, with one row per season that has a recorded
 * winner, runner-up and third-placed club. InitializeModel walks the season list from the database
 * service, fetches that tournament's club statistics for each season year, and wraps each complete
 * podium in a history item model. The rows go into a fresh collection in one AddRange, and the
 * alternative controls are shown only when no season qualified.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT;
    using ELBELIA.RT.Database;
    using ELBELIA.RT.Database.Common;
    using ELBELIA.RT.Database.Entities;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public class ClubTournamentScreen_HistoryControlModel : BaseModel {
        #region Bindable Properties

        public EGameClubTournament Tournament {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }
        EGameClubTournament _tournament;

        public SmartCollection<ClubTournamentScreen_HistoryControl_ItemControlModel> ItemControlModelCollection {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }
        SmartCollection<ClubTournamentScreen_HistoryControl_ItemControlModel> _itemControlModelCollection;
        #endregion

        public ClubTournamentScreen_HistoryControlModel(EGameClubTournament tournament) {
            Tournament = tournament;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = (RT.Services.GameLanguageService.Get("history"), RT.Services.GameLanguageService.Get("no_history"));

            // Each season costs one statistics query, so the work grows with the number of seasons
            // stored.
            List<GameSeasonWithText> seasonList = GameDatabaseService.GetSeasonList();
            int index = 0;
            List<ClubTournamentScreen_HistoryControl_ItemControlModel> itemControlModelList = new List<ClubTournamentScreen_HistoryControl_ItemControlModel>();
            foreach (GameSeasonWithText season in seasonList) {
                List<GameClubStatistics> clubStatisticsList = GameDatabaseService.GetClubStatisticsList(Tournament, season.Year);
                // FirstOrDefault keeps the first flagged entry if more than one club carries the
                // same place flag.
                GameClubStatistics first = clubStatisticsList.FirstOrDefault(x => x.IsWinner);
                GameClubStatistics second = clubStatisticsList.FirstOrDefault(x => x.IsRunnerUp);
                GameClubStatistics third = clubStatisticsList.FirstOrDefault(x => x.IsThird);

                // Seasons missing any of the three places are skipped without using up an index,
                // so row indices stay consecutive and the light/dark alternation has no gaps; if
                // the second of three seasons is incomplete, the other two get indices 0 and 1.
                if (first != null && second != null && third != null) {
                    itemControlModelList.Add(new ClubTournamentScreen_HistoryControl_ItemControlModel(index, season.Year, first, second, third));
                    index++;
                }
            }

            ItemControlModelCollection = new SmartCollection<ClubTournamentScreen_HistoryControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            AlternativeControlsVisibility = ItemControlModelCollection.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            UnlockInitialization();
        }
    }
}
