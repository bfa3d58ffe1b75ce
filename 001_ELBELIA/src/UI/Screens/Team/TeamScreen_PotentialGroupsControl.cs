/*
 * Builds a summary of a player list broken down by potential grade. The parameterised constructor
 * stores the players. InitializeModel then creates one item model for each of eleven grades, from
 * A through F including the in-between grades, and hands every item the same player list so each
 * counts its own grade. The parameterless constructor only hides the control. There is no
 * empty-state switch, so a grade with no players still gets a row showing zero.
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
    public class TeamScreen_PotentialGroupsControlModel : BaseModel
    {
        private List<GamePlayer> _playerList;
        private SmartCollection<TeamScreen_PotentialGroupsControl_ItemControlModel> _itemControlModelCollection;

        public List<GamePlayer> PlayerList
        {
            get { return _playerList; }
            set { SetField(ref _playerList, value, nameof(PlayerList)); }
        }

        public SmartCollection<TeamScreen_PotentialGroupsControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection)); }
        }

        #region Constructors

        /// <summary>
        /// Hidden placeholder with no player list. InitializeModel needs PlayerList to be set,
        /// because every item counts over it.
        /// </summary>
        public TeamScreen_PotentialGroupsControlModel()
        {
            this.Visibility = Visibility.Collapsed;
        }

        public TeamScreen_PotentialGroupsControlModel(List<GamePlayer> playerList)
        {
            PlayerList = playerList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Returns without doing any work while the initialization lock is held.
            if (IsInitializationLocked) return;
            LockInitialization();

            // Only a header text is given here, with no no-items text, because the eleven rows are
            // always created.
            Language = new LanguageModel<string>(GameLanguageService.Get("players"));
            // The fixed list order is the display order. Each row's shade comes from its grade's
            // integer value, not its position, so rows alternate only while this list follows the
            // enum values in sequence.
            var itemControlModelCollection = new List<TeamScreen_PotentialGroupsControl_ItemControlModel>()
            {
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.A, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.AB, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.B, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.BC, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.C, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.CD, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.D, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.DE, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.E, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.EF, PlayerList),
                new TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential.F, PlayerList)
            };

            // A new, empty collection is assigned first and then filled in one AddRange.
            ItemControlModelCollection = new SmartCollection<TeamScreen_PotentialGroupsControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            UnlockInitialization();
        }

        #endregion

    }
}
