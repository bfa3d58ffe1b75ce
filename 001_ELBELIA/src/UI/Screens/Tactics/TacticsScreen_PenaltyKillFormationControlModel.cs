/*
 * Builds the penalty-kill panel model for the user's club. The constructor stores the tactics
 * screen model, marks the formation type as PenaltyKill and runs InitializeModel. That method
 * loads the club's active players in formation, picks the goalie of formation 1, and fills two
 * defender slots and two forward slots from the players marked available for the penalty kill.
 * Each slot is a TacticsScreen_FormationControl_ItemControlModel, built with null when no player
 * fits. The parameterless constructor gives a collapsed placeholder that never loads players.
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
    public class TacticsScreen_PenaltyKillFormationControlModel : BaseModel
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

        private TacticsScreen_FormationControl_ItemControlModel _leftForwardItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel LeftForwardItemControlModel
        {
            get { return this._leftForwardItemControlModel; }
            set { SetField(ref _leftForwardItemControlModel, value); }
        }

        private TacticsScreen_FormationControl_ItemControlModel _rightForwardItemControlModel;
        public TacticsScreen_FormationControl_ItemControlModel RightForwardItemControlModel
        {
            get { return this._rightForwardItemControlModel; }
            set { SetField(ref _rightForwardItemControlModel, value); }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Placeholder form: the panel is collapsed and every slot model stays null, because
        /// InitializeModel is not called.
        /// </summary>
        public TacticsScreen_PenaltyKillFormationControlModel()
        {
            this.Visibility = Visibility.Collapsed;
            this.SpecialFormationType = ETacticsScreenSpecialFormationType.PenaltyKill;
        }

        public TacticsScreen_PenaltyKillFormationControlModel(TacticsScreenModel tacticsScreenModel)
        {
            this.Visibility = Visibility.Visible;
            this.TacticsScreenModel = tacticsScreenModel;
            this.SpecialFormationType = ETacticsScreenSpecialFormationType.PenaltyKill;
            this.InitializeModel();
        }

        #endregion

        public void InitializeModel()
        {
            // Returns at once while a run holds the lock; the lock is released only after all five
            // slots are assigned.
            if (this.IsInitializationLocked)
            {
                return;
            }
            this.LockInitialization();

            this.Language = new
            {
                FormationText = GameLanguageService.Get("penalty_kills"),
                FormationShortText = GameLanguageService.Get("penalty_kills-short")
            };

            // This one list, for the user's club with the flag set to true, feeds both the goalie
            // slot and the skater slots.
            List<GamePlayer> playerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, true);
            // The goalie is the first G with ClubFormationIndex 1, whatever its penalty-kill flag;
            // if there is none, the slot gets null.
            this.GoalieItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == EGamePlayerPosition.G && x.ClubFormationIndex == 1));

            // The penalty kill: two defenders and two forwards of any forward position chosen for it
            List<GamePlayer> penaltyKillList = playerList.Where(x => x.ClubIsAvailableForPK).OrderBy(x => x.ClubFormationIndex).ThenByDescending(x => x.CurrentQuality).ToList();
            List<GamePlayer> defenderList = penaltyKillList.Where(x => x.Position == EGamePlayerPosition.D).ToList();
            // Wingers and centers share one list, so the two forward slots do not reserve a
            // position; two centers can fill both.
            List<GamePlayer> forwardList = penaltyKillList.Where(x => x.Position == EGamePlayerPosition.LW || x.Position == EGamePlayerPosition.C || x.Position == EGamePlayerPosition.RW).ToList();
            // The first two entries fill the left slot, then the right. With one defender the
            // right slot gets null, and any defenders past the second are not shown.
            this.LeftDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 0 ? defenderList[0] : null);
            this.RightDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 1 ? defenderList[1] : null);
            this.LeftForwardItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(forwardList.Count > 0 ? forwardList[0] : null);
            this.RightForwardItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(forwardList.Count > 1 ? forwardList[1] : null);

            this.UnlockInitialization();
        }
    }
}
