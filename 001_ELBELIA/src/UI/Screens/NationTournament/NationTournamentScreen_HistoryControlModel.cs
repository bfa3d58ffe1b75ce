/*
 * Builds a season-by-season honours list for one nation tournament, meaning the first, second and
 * third placed nations of each season. It reads every season from the database service and loads
 * that season's nation statistics for the tournament. It adds a row only when all three podium
 * places are present. It also sets two localized texts and links the visibility of the alternative
 * controls to whether any row was produced.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.UI
{
    public class NationTournamentScreen_HistoryControlModel : BaseModel
    {
        #region Properties

        private EGameNationTournament _tournament;
        public EGameNationTournament Tournament
        {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }

        private SmartCollection<NationTournamentScreen_HistoryControl_ItemControlModel> _itemControlModelCollection;
        public SmartCollection<NationTournamentScreen_HistoryControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The tournament must be set before InitializeModel, because each season lookup filters by
        /// it.
        /// </summary>
        public NationTournamentScreen_HistoryControlModel(EGameNationTournament tournament)
        {
            // Set parameters
            Tournament = tournament;

            // Initialize model
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set non-changing properties
        /// </summary>
        public void InitializeModel()
        {
            // Skip method if it's called more than once
            if (IsInitializationLocked == true) return;

            // Lock method
            LockInitialization();

            // Set language
            Language = (GameLanguageService.Get("history"), GameLanguageService.Get("no_history"));

            // Set objects
            var seasonList = GameDatabaseService.GetSeasonList();
            // order only counts seasons that were actually added. Row numbers therefore stay
            // consecutive even when seasons without full results are skipped.
            var order = 0;
            var itemControlModelList = new List<NationTournamentScreen_HistoryControl_ItemControlModel>();
            foreach (var season in seasonList)
            {
                // Get statistics objects
                var statisticsList = GameDatabaseService.GetNationStatisticsList(Tournament, season.Year);
                // FirstOrDefault takes the first statistics entry marked with each place. A season
                // with any of the three places missing is left out completely.
                var firstStatistics = statisticsList.FirstOrDefault(x => x.IsFirst == true);
                var secondStatistics = statisticsList.FirstOrDefault(x => x.IsSecond == true);
                var thirdStatistics = statisticsList.FirstOrDefault(x => x.IsThird == true);

                // Set item
                if (firstStatistics != null && secondStatistics != null && thirdStatistics != null)
                {
                    itemControlModelList.Add(new NationTournamentScreen_HistoryControl_ItemControlModel(order, season.Year, firstStatistics, secondStatistics, thirdStatistics));
                    order++;
                }
            }
            ItemControlModelCollection = new SmartCollection<NationTournamentScreen_HistoryControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);
            // The alternative controls depend only on the collection being empty, that is, when no
            // season has a complete podium.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();

            // Unlock method
            UnlockInitialization();
        }

        #endregion
    }
}
