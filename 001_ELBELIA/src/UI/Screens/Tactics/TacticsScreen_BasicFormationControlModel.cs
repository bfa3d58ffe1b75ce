/*
 * Builds the view model for one formation's summary panel on the tactics screen. It loads the user
 * club's player list and fills six slot models: a goalie, two defenders and three forwards, each
 * wrapped in an item model. It then reads this formation's stored tactics and time-on-ice levels.
 * Each level becomes a row of five square visibilities, a background brush and a button caption.
 * The two click handlers switch the owning TacticsScreenModel into the matching edit mode and
 * reinitialize it, so the parent screen is rebuilt around the chosen editor.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class TacticsScreen_BasicFormationControlModel : BaseModel
    {
        #region Model

        /// <summary>
        /// Owning screen model, set only by the two-argument constructor; both click handlers write
        /// its ScreenMode and call its InitializeModel.
        /// </summary>
        private TacticsScreenModel _tacticsScreenModel;
        public TacticsScreenModel TacticsScreenModel
        {
            get { return this._tacticsScreenModel; }
            set { SetField(ref _tacticsScreenModel, value); }
        }

        /// <summary>
        /// Formation number as used by the club data. It drives the "N." caption, the
        /// ClubFormationIndex filter for skaters, the tactics and time lookups and the mode switch,
        /// which handles only 1 to 4.
        /// </summary>
        private int _formationIndex;
        public int FormationIndex
        {
            get { return this._formationIndex; }
            set { SetField(ref _formationIndex, value); }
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

        /// <summary>
        /// Five entries where entry i is Visible when the tactics level is at least i; level 2
        /// shows the first three squares and hides the last two.
        /// </summary>
        private Visibility[] _tacticsSquareVisibilityArray;
        public Visibility[] TacticsSquareVisibilityArray
        {
            get { return this._tacticsSquareVisibilityArray; }
            set { SetField(ref _tacticsSquareVisibilityArray, value); }
        }

        private SolidColorBrush _tacticsSquaresBackgroundBrush;
        public SolidColorBrush TacticsSquaresBackgroundBrush
        {
            get { return this._tacticsSquaresBackgroundBrush; }
            set { SetField(ref _tacticsSquaresBackgroundBrush, value); }
        }

        /// <summary>
        /// Same five-square rule as the tactics row, applied to the time-on-ice level.
        /// </summary>
        private Visibility[] _timeSquareVisibilityArray;
        public Visibility[] TimeSquareVisibilityArray
        {
            get { return this._timeSquareVisibilityArray; }
            set { SetField(ref _timeSquareVisibilityArray, value); }
        }

        private SolidColorBrush _timeSquaresBackgroundBrush;
        public SolidColorBrush TimeSquaresBackgroundBrush
        {
            get { return this._timeSquaresBackgroundBrush; }
            set { SetField(ref _timeSquaresBackgroundBrush, value); }
        }

        private ButtonModel _setFormationTacticsButtonModel;
        public ButtonModel SetFormationTacticsButtonModel
        {
            get { return this._setFormationTacticsButtonModel; }
            set { SetField(ref _setFormationTacticsButtonModel, value); }
        }

        private ButtonModel _setFormationTimeButtonModel;
        public ButtonModel SetFormationTimeButtonModel
        {
            get { return this._setFormationTimeButtonModel; }
            set { SetField(ref _setFormationTimeButtonModel, value); }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Leaves the panel collapsed and never calls InitializeModel, so the slot models, square
        /// arrays and button models all stay null.
        /// </summary>
        public TacticsScreen_BasicFormationControlModel()
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// TacticsScreenModel and FormationIndex are assigned before InitializeModel because the
        /// build reads FormationIndex throughout.
        /// </summary>
        public TacticsScreen_BasicFormationControlModel(TacticsScreenModel tacticsScreenModel, int formationIndex)
        {
            this.Visibility = Visibility.Visible;
            this.TacticsScreenModel = tacticsScreenModel;
            this.FormationIndex = formationIndex;
            this.InitializeModel();
        }

        #endregion

        public void InitializeModel()
        {
            // While the lock taken below is held, a repeated call returns at once instead of
            // rebuilding the slots part-way through.
            if (this.IsInitializationLocked)
            {
                return;
            }
            this.LockInitialization();

            // Anonymous object whose properties are bound by name; formation 3 gives
            // FormationIndexText "3.".
            this.Language = new
            {
                FormationIndexText = string.Format("{0}.", this.FormationIndex),
                FormationText = GameLanguageService.Get("formation"),
                SettingsText = GameLanguageService.Get("settings"),
                TacticsText = GameLanguageService.Get("tactics"),
                TimeOnIceText = GameLanguageService.Get("time_on_ice")
            };

            List<RT.Database.Entities.GamePlayer> playerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(ELBELIA.RT.Database.GameDatabaseService.User.Club, true);
            // The goalie is always taken from formation 1, whatever FormationIndex this panel
            // shows. FirstOrDefault yields null when none matches, and the item model then shows
            // its empty state.
            this.GoalieItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == RT.Database.Common.EGamePlayerPosition.G && x.ClubFormationIndex == 1));

            // Sorting happens on the string form of CurrentValue, so the order is by text rather
            // than by number. For example, "900" ranks above "1200" because '9' sorts after '1'.
            // The first two defenders in that order fill the left and right slots.
            List<RT.Database.Entities.GamePlayer> defenderList = playerList.OrderByDescending(x => string.Format("{0}", x.CurrentValue)).Where(x => x.Position == RT.Database.Common.EGamePlayerPosition.D && x.ClubFormationIndex == this.FormationIndex).ToList();
            // With fewer than two matching defenders the missing slot gets null, which the item
            // model shows as an empty slot.
            this.LeftDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 0 ? defenderList[0] : null);
            this.RightDefenderItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(defenderList.Count > 1 ? defenderList[1] : null);
            // Forwards are not sorted: each slot takes the first matching player in the order the
            // database service returned them.
            this.LeftWingerItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == RT.Database.Common.EGamePlayerPosition.LW && x.ClubFormationIndex == this.FormationIndex));
            this.CenterItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == RT.Database.Common.EGamePlayerPosition.C && x.ClubFormationIndex == this.FormationIndex));
            this.RightWingerItemControlModel = new TacticsScreen_FormationControl_ItemControlModel(playerList.FirstOrDefault(x => x.Position == RT.Database.Common.EGamePlayerPosition.RW && x.ClubFormationIndex == this.FormationIndex));

            // The tactics setting for this formation is cast to int. That single value drives the
            // squares, the brush and the button caption below.
            int tacticsIntValue = (int)GameDatabaseService.User.Club.Tactics.GetTacticsForIndex(this.FormationIndex);
            this.TacticsSquareVisibilityArray = new Visibility[] {
                (tacticsIntValue >= 0).ToVisibility(), (tacticsIntValue >= 1).ToVisibility(), (tacticsIntValue >= 2).ToVisibility(), (tacticsIntValue >= 3).ToVisibility(),(tacticsIntValue >= 4).ToVisibility() };
            // The square row's colour comes from the same level through the
            // ToSquareBackgroundBrush extension.
            this.TacticsSquaresBackgroundBrush = tacticsIntValue.ToSquareBackgroundBrush();

            // Time on ice follows the same path as tactics: its level feeds the visibility array,
            // brush and caption.
            int timeIntValue = (int)GameDatabaseService.User.Club.Tactics.GetTimeForIndex(this.FormationIndex);
            this.TimeSquareVisibilityArray = new Visibility[] {
                (timeIntValue >= 0).ToVisibility(), (timeIntValue >= 1).ToVisibility(), (timeIntValue >= 2).ToVisibility(), (timeIntValue >= 3).ToVisibility(),(timeIntValue >= 4).ToVisibility() };
            this.TimeSquaresBackgroundBrush = timeIntValue.ToSquareBackgroundBrush();

            // The caption key is built from the level, so tactics level 3 looks up "tactics-3".
            // The dark and light brushes are the primary-action background and its hover variant.
            this.SetFormationTacticsButtonModel = new ButtonModel
            {
                Text = RT.Services.GameLanguageService.Get(string.Format("tactics-{0}", tacticsIntValue)),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };
            // Likewise, time level 1 looks up "time_on_ice-1".
            this.SetFormationTimeButtonModel = new ButtonModel
            {
                Text = RT.Services.GameLanguageService.Get(string.Format("time_on_ice-{0}", timeIntValue)),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            // Releasing the lock lets a later InitializeModel call run again.
            this.UnlockInitialization();
        }

        #region Interface

        public void SetFormationTacticsButtonClickAction()
        {
            // Stays BasicFormationsInfo when FormationIndex is outside 1 to 4, so the parent
            // simply reinitializes in its overview mode.
            ETacticsScreenMode newMode = ETacticsScreenMode.BasicFormationsInfo;
            switch (this.FormationIndex)
            {
                case 1:
                    newMode = ETacticsScreenMode.SetFirstFormationTactics;
                    break;
                case 2:
                    newMode = ETacticsScreenMode.SetSecondFormationTactics;
                    break;
                case 3:
                    newMode = ETacticsScreenMode.SetThirdFormationTactics;
                    break;
                case 4:
                    newMode = ETacticsScreenMode.SetFourthFormationTactics;
                    break;
            }
            // The mode is set before InitializeModel so the parent rebuilds for the new mode
            // rather than the old one.
            this.TacticsScreenModel.ScreenMode = newMode;
            this.TacticsScreenModel.InitializeModel();
        }

        public void SetFormationTimeButtonClickAction()
        {
            // Mirrors the tactics handler, mapping formations 1 to 4 onto the four time-editing
            // modes.
            ETacticsScreenMode newMode = ETacticsScreenMode.BasicFormationsInfo;
            switch (this.FormationIndex)
            {
                case 1:
                    newMode = ETacticsScreenMode.SetFirstFormationTime;
                    break;
                case 2:
                    newMode = ETacticsScreenMode.SetSecondFormationTime;
                    break;
                case 3:
                    newMode = ETacticsScreenMode.SetThirdFormationTime;
                    break;
                case 4:
                    newMode = ETacticsScreenMode.SetFourthFormationTime;
                    break;
            }
            this.TacticsScreenModel.ScreenMode = newMode;
            this.TacticsScreenModel.InitializeModel();
        }

        #endregion
    }
}
