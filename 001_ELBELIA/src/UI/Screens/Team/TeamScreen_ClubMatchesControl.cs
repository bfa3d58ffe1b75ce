/*
 * Builds the list model for a club's upcoming matches on the team screen. The parameterised
 * constructor stores the club, its matches and a statistics list. InitializeModel then turns each
 * match into one item model and hands every item the same club and statistics list, so each item
 * can rank the opponent in its match. The items go into a fresh collection, and the empty-state
 * visibility depends on whether any items were made. The parameterless constructor only collapses
 * the control.
 */
using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TeamScreen_ClubMatchesControlModel : BaseModel
    {
        private GameClub _club;
        private List<GameClubMatch> _matchList;
        private List<GameClubStatistics> _statisticsList;
        private SmartCollection<TeamScreen_ClubMatchesControl_ItemControlModel> _itemControlModelCollection;

        public GameClub Club
        {
            get { return _club; }
            set { SetField(ref _club, value, nameof(Club)); }
        }

        public List<GameClubMatch> MatchList
        {
            get { return _matchList; }
            set { SetField(ref _matchList, value, nameof(MatchList)); }
        }

        public List<GameClubStatistics> StatisticsList
        {
            get => _statisticsList;
            set { SetField(ref _statisticsList, value, nameof(StatisticsList)); }
        }

        public SmartCollection<TeamScreen_ClubMatchesControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection)); }
        }

        #region Constructors

        /// <summary>
        /// Hidden placeholder with Club, MatchList and StatisticsList unset, so InitializeModel
        /// must not run on this instance until they are assigned, since it reads MatchList.Count.
        /// </summary>
        public TeamScreen_ClubMatchesControlModel()
        {

            this.Visibility = Visibility.Collapsed;
        }

        public TeamScreen_ClubMatchesControlModel(GameClub club, List<GameClubMatch> matchList, List<GameClubStatistics> statisticsList)
        {
            Club = club;
            MatchList = matchList;
            StatisticsList = statisticsList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Returns at once while the initialization lock is held, so a nested or repeated call
            // does not rebuild the items.
            if (IsInitializationLocked) return;
            LockInitialization();
            Language = new LanguageModel<string>(GameLanguageService.Get("next_matches"), GameLanguageService.Get("no_matches"));

            var itemControlModelCollection = new List<TeamScreen_ClubMatchesControl_ItemControlModel>();

            for (int i = 0; i < MatchList.Count; i++)
            {
                // The loop counter becomes the item's Index, so items are numbered 0, 1, 2 and so
                // on in MatchList order.
                itemControlModelCollection.Add(new TeamScreen_ClubMatchesControl_ItemControlModel(i, Club, MatchList[i], StatisticsList));
            }

            // The setter receives a new, empty collection before AddRange fills it from the list
            // built above.
            ItemControlModelCollection = new SmartCollection<TeamScreen_ClubMatchesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            // Depends only on emptiness: a MatchList with zero matches produces zero items and
            // switches to the alternative (no matches) state.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();
            UnlockInitialization();
        }


        #endregion

    }
}
