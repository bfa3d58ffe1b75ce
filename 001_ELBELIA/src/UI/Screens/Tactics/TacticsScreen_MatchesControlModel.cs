/*
 * Builds the list of upcoming matches for the tactics screen. It creates one item model per entry
 * in MatchList, passing each item its position, its match and the whole statistics list. When
 * there are no matches, AlternativeControlsVisibility is set from the empty check so the view can
 * show its alternative content. The constructor builds the model immediately, so both lists must
 * be supplied non-null.
 */
using System.Collections.Generic;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TacticsScreen_MatchesControlModel : BaseModel
    {
        private List<GameClubMatch> _matchList;
        private List<GameClubStatistics> _statisticsList;
        private SmartCollection<TacticsScreen_MatchesControl_ItemControlModel> _itemControlModelCollection;

        public List<GameClubMatch> MatchList
        {
            get => _matchList;
            set => SetField(ref _matchList, value);
        }

        public List<GameClubStatistics> StatisticsList
        {
            get => _statisticsList;
            set => SetField(ref _statisticsList, value);
        }

        public SmartCollection<TacticsScreen_MatchesControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        public TacticsScreen_MatchesControlModel(List<GameClubMatch> matchList, List<GameClubStatistics> statisticsList)
        {
            MatchList = matchList;

            StatisticsList = statisticsList;

            InitializeModel();
        }

        /// <summary>
        /// Returns at once while IsInitializationLocked is set; otherwise it rebuilds every row
        /// between LockInitialization and UnlockInitialization.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            Language = new
            {
                Matches = GameLanguageService.Get("next_matches"),
                NoMatches = GameLanguageService.Get("no_matches"),
            };

            List<TacticsScreen_MatchesControl_ItemControlModel> itemControlModelCollection = new List<TacticsScreen_MatchesControl_ItemControlModel>();

            // The index i is passed as each item's position, so the items follow MatchList order.
            // A null MatchList would throw here.
            for (int i = 0; i < MatchList.Count; ++i)
            {
                itemControlModelCollection.Add(new TacticsScreen_MatchesControl_ItemControlModel(i, MatchList[i], StatisticsList));
            }

            // A new collection replaces the old one, so a rebuild does not keep stale rows.
            ItemControlModelCollection = new SmartCollection<TacticsScreen_MatchesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            // The flag is true only when no rows were built. For example, an empty MatchList gives
            // true, which is converted to a visibility for the "no matches" content.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();

            UnlockInitialization();
        }
    }
}
