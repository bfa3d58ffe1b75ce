/*
 * Builds the power-play panel model for the user's club. The constructor stores the tactics screen
 * model, marks the formation type as PowerPlay and runs InitializeModel. That method loads the
 * club's active players in formation and picks the goalie of formation 1. It then fills two
 * defender slots and one slot each for left wing, center and right wing from the players marked
 * available for the power play. A slot with no fitting player gets an item model built with null,
 * and the parameterless constructor leaves a collapsed placeholder that never loads players.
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
    public class TacticsScreen_PowerPlayFormationControlModel : BaseModel
    {
        #region Model

        private TacticsScreenModel _tacticsScreenModel;
        public TacticsScreenModel TacticsScreenModel
        {
            get { return this._tacticsScreenModel; }
            set { SetField(ref _tacticsScreenModel, value); }
        }

        private ETacticsScreenSpecialFormationType _specialFormationType;
        public ETacticsScreenSpecialFormationType SpecialFormationType
        {
            get { return this._specialFormationType; }
            set { SetField(ref _specialFormationType, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _goalieItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel GoalieItemControlModel
        {
            get { return this._goalieItemControlModel; }
            set { SetField(ref _goalieItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _leftDefenderItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel LeftDefenderItemControlModel
        {
            get { return this._leftDefenderItemControlModel; }
            set { SetField(ref _leftDefenderItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _rightDefenderItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel RightDefenderItemControlModel
        {
            get { return this._rightDefenderItemControlModel; }
            set { SetField(ref _rightDefenderItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _leftWingerItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel LeftWingerItemControlModel
        {
            get { return this._leftWingerItemControlModel; }
            set { SetField(ref _leftWingerItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _centerItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel CenterItemControlModel
        {
            get { return this._centerItemControlModel; }
            set { SetField(ref _centerItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _rightWingerItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel RightWingerItemControlModel
        {
            get { return this._rightWingerItemControlModel; }
            set { SetField(ref _rightWingerItemControlModel, value); }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Placeholder form: the panel is collapsed and every slot model stays null, because
        /// InitializeModel is not called.
        /// </summary>
        public TacticsScreen_PowerPlayFormationControlModel()
        {
            this.Visibility = Visibility.Collapsed;
            this.SpecialFormationType = ETacticsScreenSpecialFormationType.PowerPlay;
        }

        public TacticsScreen_PowerPlayFormationControlModel(TacticsScreenModel tacticsScreenModel)
        {
            this.Visibility = Visibility.Visible;
            this.TacticsScreenModel = tacticsScreenModel;
            this.SpecialFormationType = ETacticsScreenSpecialFormationType.PowerPlay;
            this.InitializeModel();
        }

        #endregion

        public void InitializeModel()
        {
            // Returns at once while a run holds the lock; the lock is released only after all six
            // slots are assigned.
            if (this.IsInitializationLocked)
            {
                return;
            }
            this.LockInitialization();

            this.Language = new
            {
                FormationText = GameLanguageService.Get("power_plays"),
                FormationShortText = GameLanguageService.Get("power_plays-short")
            };

            List<GamePlayer> playerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, true);
            // The goalie is the first G with ClubFormationIndex 1, whatever its power-play flag;
            // if there is none, the slot gets null.
            this.GoalieItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == EGamePlayerPosition.G && x.ClubFormationIndex == 1));

            // The power play: two defenders and the three forwards chosen for it
            List<GamePlayer> powerPlayList = playerList.Where(x => x.ClubIsAvailableForPP).OrderBy(x => x.ClubFormationIndex).ThenByDescending(x => x.CurrentQuality).ToList();
            List<GamePlayer> defenderList = powerPlayList.Where(x => x.Position == EGamePlayerPosition.D).ToList();
            // The first two defenders fill left then right; one defender leaves the right slot
            // null, and any past the second are not shown.
            this.LeftDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 0 ? defenderList[0] : null);
            this.RightDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 1 ? defenderList[1] : null);
            // Each forward slot takes the first player of exactly its position, so a second center
            // is never moved onto a wing. For example, an available C at index 1, a C at index 2
            // and an RW at index 1 give a null left wing, the index-1 C at center and the RW on
            // the right.
            this.LeftWingerItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.LW));
            this.CenterItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.C));
            this.RightWingerItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.RW));

            this.UnlockInitialization();
        }
    }
}
