/*
 * Describes one potential-grade row: the grade's display text, how many players in the shared list
 * have that grade, and a light or dark background. All values are computed once in InitializeModel
 * from the Potential and PlayerList passed to the constructor.
 */
using System.Linq;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;

namespace ELBELIA.UI
{
    public class TeamScreen_PotentialGroupsControl_ItemControlModel : BaseModel
    {
        private EGamePlayerPotential _potential;
        private List<GamePlayer> _playerList;
        private string _potentialString;
        private int _count;
        private SolidColorBrush _backgroundBrush;

        public EGamePlayerPotential Potential
        {
            get { return _potential; }
            set { SetField(ref _potential, value, nameof(Potential)); }
        }

        public List<GamePlayer> PlayerList
        {
            get { return _playerList; }
            set { SetField(ref _playerList, value, nameof(PlayerList)); }
        }

        public string PotentialString
        {
            get { return _potentialString; }
            set { SetField(ref _potentialString, value, nameof(PotentialString)); }
        }

        public int Count
        {
            get { return _count; }
            set { SetField(ref _count, value, nameof(Count)); }
        }

        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value, nameof(BackgroundBrush)); }
        }

        #region Constructors

        public TeamScreen_PotentialGroupsControl_ItemControlModel(EGamePlayerPotential potential, List<GamePlayer> playerList)
        {
            Potential = potential;
            PlayerList = playerList;
            InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            // Returns early while the initialization lock is held.
            if (IsInitializationLocked) return;
            LockInitialization();

            // The display text comes from the ToPotentialString extension, not from the enum name.
            PotentialString = Potential.ToPotentialString();
            // Counts by equality over the whole list, so each player is counted in exactly one
            // grade row. A list with none of this grade gives 0.
            Count = PlayerList.Count(x => x.Potential == Potential);
            // Odd underlying enum values take the light brush and even values the dark brush, so
            // grades with consecutive values are striped alternately.
            BackgroundBrush = (int) Potential % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }

        #endregion

    }
}
