/*
 * Builds the list model for a nation's upcoming matches on the team screen. The parameterised
 * constructor stores the nation, its matches and a statistics list. InitializeModel then creates
 * one item model per match and gives each the same nation and statistics list, so each item can
 * rank the opponent within its group. The items go into a fresh collection, and the empty-state
 * visibility depends on whether any were made.
 */
using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TeamScreen_NationMatchesControlModel : BaseModel
    {
        private GameNation _nation;
        private List<GameNationMatch> _matchList;
        private List<GameNationStatistics> _statisticsList;
        private SmartCollection<TeamScreen_NationMatchesControl_ItemControlModel> _itemControlModelCollection;

        public GameNation Nation
        {
            get { return _nation; }
            set { SetField(ref _nation, value, nameof(Nation)); }
        }

        public List<GameNationMatch> MatchList
        {
            get { return _matchList; }
            set { SetField(ref _matchList, value, nameof(MatchList)); }
        }

        public List<GameNationStatistics> StatisticsList
        {
            get => _statisticsList;
            set { SetField(ref _statisticsList, value, nameof(StatisticsList)); }
        }

        public SmartCollection<TeamScreen_NationMatchesControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection)); }
        }

        #region Constructors

        /// <summary>
        /// Hidden placeholder with Nation, MatchList and StatisticsList unset. They must be
        /// assigned before InitializeModel runs, because it reads MatchList.Count.
        /// </summary>
        public TeamScreen_NationMatchesControlModel()
        {

            this.Visibility = Visibility.Collapsed;
        }

        public TeamScreen_NationMatchesControlModel(GameNation nation, List<GameNationMatch> matchList, List<GameNationStatistics> statisticsList)
        {
            Nation = nation;
            MatchList = matchList;
            StatisticsList = statisticsList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Does nothing while the initialization lock is held, which stops a nested or repeated
            // call from rebuilding the items.
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("next_matches"), GameLanguageService.Get("no_matches"));

            var itemControlModelCollection = new List<TeamScreen_NationMatchesControl_ItemControlModel>();

            for (int i = 0; i < MatchList.Count; i++)
            {
                // The loop counter becomes the item's Index, so items are numbered from 0 in
                // MatchList order.
                itemControlModelCollection.Add(new TeamScreen_NationMatchesControl_ItemControlModel(i, Nation, MatchList[i], StatisticsList));
            }

            // A new, empty collection is assigned first and then filled in one AddRange from the
            // list built above.
            ItemControlModelCollection = new SmartCollection<TeamScreen_NationMatchesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            // Depends only on emptiness: zero matches gives zero items and switches to the
            // alternative (no matches) state.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();
            UnlockInitialization();
        }

        #endregion

    }
}
