/*
 * Builds the shootout panel model for the user's club. The constructor stores the tactics screen
 * model and runs InitializeModel, which picks the goalie of formation 1. It then fills exactly
 * SHOOTERS_COUNT shooter slots from skaters marked available for shootouts, ranked by quality
 * alone. The slots go into a fresh SmartCollection; the parameterless constructor leaves a
 * collapsed placeholder with no slots.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
    public class TacticsScreen_ShootOutFormationControlModel : BaseModel
    {
        /// <summary>
        /// Fixed number of shooter slots; the collection always holds this many items, whether or
        /// not each has a player.
        /// </summary>
        private const int SHOOTERS_COUNT = 5;

        #region Model

        private TacticsScreenModel _tacticsScreenModel;
        public TacticsScreenModel TacticsScreenModel
        {
            get { return this._tacticsScreenModel; }
            set { SetField(ref _tacticsScreenModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _goalieItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel GoalieItemControlModel
        {
            get { return this._goalieItemControlModel; }
            set { SetField(ref _goalieItemControlModel, value); }
        }

        private SmartCollection<TacticsScreen_FormationControl_ItemControlModel> _shooterItemControlModelCollection;
        public SmartCollection<TacticsScreen_FormationControl_ItemControlModel> ShooterItemControlModelCollection
        {
            get { return this._shooterItemControlModelCollection; }
            set { SetField(ref _shooterItemControlModelCollection, value); }
        }

        #endregion

        #region Ctor

        public TacticsScreen_ShootOutFormationControlModel()
        {
            this.Visibility = Visibility.Collapsed;
        }

        public TacticsScreen_ShootOutFormationControlModel(TacticsScreenModel tacticsScreenModel)
        {
            this.Visibility = Visibility.Visible;
            this.TacticsScreenModel = tacticsScreenModel;
            this.InitializeModel();
        }

        #endregion

        public void InitializeModel()
        {
            if (this.IsInitializationLocked)
            {
                return;
            }
            this.LockInitialization();

            this.Language = new
            {
                FormationText = GameLanguageService.Get("shootouts"),
                FormationShortText = GameLanguageService.Get("shootouts-short")
            };

            List<GamePlayer> playerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, true);
            // The goalie is the first G with ClubFormationIndex 1, whatever its shootout flag; if
            // there is none, the slot gets null.
            this.GoalieItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == EGamePlayerPosition.G && x.ClubFormationIndex == 1));

            // The shooters in the order the match takes them (best first); empty slots stay empty controls
            List<GamePlayer> shooterList = playerList.Where(x => x.Position != EGamePlayerPosition.G && x.ClubIsAvailableForSO).OrderByDescending(x => x.CurrentQuality).Take(SHOOTERS_COUNT).ToList();
            List<TacticsScreen_FormationControl_ItemControlModel> itemControlModelList = new List<TacticsScreen_FormationControl_ItemControlModel>();
            for (int i = 0; i < SHOOTERS_COUNT; i++)
            {
                itemControlModelList.Add(new TacticsScreen_FormationControl_ItemControlModel(i < shooterList.Count ? shooterList[i] : null));
            }
            // A fresh collection replaces any earlier one and receives all five items through a
            // single AddRange call.
            this.ShooterItemControlModelCollection = new SmartCollection<TacticsScreen_FormationControl_ItemControlModel>();
            this.ShooterItemControlModelCollection.AddRange(itemControlModelList);

            this.UnlockInitialization();
        }
    }
}
