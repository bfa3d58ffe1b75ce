/*
 * Checks whether the user club's roster fills each formation slot. For goalies, left and right
 * defenders, left wingers, centers, right wingers, power play, penalty kill and shootout, it
 * produces a "filled/required" text and a status brush. Only players whose current club is the
 * user club and who are not injured are counted. The two private helpers repeat the same counting:
 * one formats the text and the other picks green, red, yellow or transparent, so any change to the
 * counting rule must be made in both. Both constructors call InitializeModel, but the
 * parameterless one leaves PlayerList null, so only the language texts get set.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI {
    public class TeamScreen_UserFormationsCheckControlModel : BaseModel {
        private List<GamePlayer> _playerList;
        public List<GamePlayer> PlayerList {
            get { return _playerList; }
            set { SetField(ref _playerList, value); }
        }
        private string _goaliesValidationMessage;
        public string GoaliesValidationMessage {
            get { return _goaliesValidationMessage; }
            set { SetField(ref _goaliesValidationMessage, value); }
        }

        private SolidColorBrush _goaliesValidationBackground;
        public SolidColorBrush GoaliesValidationBackground {
            get { return _goaliesValidationBackground; }
            set { SetField(ref _goaliesValidationBackground, value); }
        }
        private string _leftDefendersValidationMessage;
        public string LeftDefendersValidationMessage {
            get { return _leftDefendersValidationMessage; }
            set { SetField(ref _leftDefendersValidationMessage, value); }
        }
        private SolidColorBrush _leftDefendersValidationBackground;
        public SolidColorBrush LeftDefendersValidationBackground {
            get { return _leftDefendersValidationBackground; }
            set { SetField(ref _leftDefendersValidationBackground, value); }
        }
        private string _rightDefendersValidationMessage;
        public string RightDefendersValidationMessage {
            get { return _rightDefendersValidationMessage; }
            set { SetField(ref _rightDefendersValidationMessage, value); }
        }
        private SolidColorBrush _rightDefendersValidationBackground;
        public SolidColorBrush RightDefendersValidationBackground {
            get { return _rightDefendersValidationBackground; }
            set { SetField(ref _rightDefendersValidationBackground, value); }
        }
        private string _leftWingersValidationMessage;
        public string LeftWingersValidationMessage {
            get { return _leftWingersValidationMessage; }
            set { SetField(ref _leftWingersValidationMessage, value); }
        }
        private SolidColorBrush _leftWingersValidationBackground;
        public SolidColorBrush LeftWingersValidationBackground {
            get { return _leftWingersValidationBackground; }
            set { SetField(ref _leftWingersValidationBackground, value); }
        }
        private string _centersValidationMessage;
        public string CentersValidationMessage {
            get { return _centersValidationMessage; }
            set { SetField(ref _centersValidationMessage, value); }
        }
        private SolidColorBrush _centersValidationBackground;
        public SolidColorBrush CentersValidationBackground {
            get { return _centersValidationBackground; }
            set { SetField(ref _centersValidationBackground, value); }
        }
        private string _rightWingersValidationMessage;
        public string RightWingersValidationMessage {
            get { return _rightWingersValidationMessage; }
            set { SetField(ref _rightWingersValidationMessage, value); }
        }
        private SolidColorBrush _rightWingersValidationBackground;
        public SolidColorBrush RightWingersValidationBackground {
            get { return _rightWingersValidationBackground; }
            set { SetField(ref _rightWingersValidationBackground, value); }
        }
        private string _ppValidationMessage;
        public string PPValidationMessage {
            get { return _ppValidationMessage; }
            set { SetField(ref _ppValidationMessage, value); }
        }
        private SolidColorBrush _ppValidationBackground;
        public SolidColorBrush PPValidationBackground {
            get { return _ppValidationBackground; }
            set { SetField(ref _ppValidationBackground, value); }
        }
        private string _pkValidationMessage;
        public string PKValidationMessage {
            get { return _pkValidationMessage; }
            set { SetField(ref _pkValidationMessage, value); }
        }
        private SolidColorBrush _pkValidationBackground;
        public SolidColorBrush PKValidationBackground {
            get { return _pkValidationBackground; }
            set { SetField(ref _pkValidationBackground, value); }
        }
        private string _soValidationMessage;
        public string SOValidationMessage {
            get { return _soValidationMessage; }
            set { SetField(ref _soValidationMessage, value); }
        }
        private SolidColorBrush _soValidationBackground;
        public SolidColorBrush SOValidationBackground {
            get { return _soValidationBackground; }
            set { SetField(ref _soValidationBackground, value); }
        }

        public TeamScreen_UserFormationsCheckControlModel() {
            Visibility = Visibility.Collapsed;
            InitializeModel();
        }

        public TeamScreen_UserFormationsCheckControlModel(List<GamePlayer> playerList) {
            Visibility = Visibility.Visible;
            PlayerList = playerList;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) {
                return;
            }

            LockInitialization();
            Language = new {
                Title = $"{GameLanguageService.Get("roster")}/{GameLanguageService.Get("formations")}",
                PPTitle = $"{GameLanguageService.Get("power_plays")} ({GameLanguageService.Get("power_plays-short")})",
                PKTitle = $"{GameLanguageService.Get("penalty_kills")} ({GameLanguageService.Get("penalty_kills-short")})",
                SOTitle = $"{GameLanguageService.Get("shootouts")} ({GameLanguageService.Get("shootouts-short")})"
            };

            // With a null or empty list the method stops after the language texts are set, and
            // every message and brush stays null.
            if (PlayerList == null || PlayerList.Count == 0) {
                return;
            }

            // Goalies need 2 healthy in the team and 2 placed in a formation.
            GoaliesValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.G, 2, 2);
            GoaliesValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.G, 2, 2);

            // Defenders need 8 healthy in the team and 4 per side. The left check counts lines
            // that have at least one defender placed.
            LeftDefendersValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.D, 8, 4);
            LeftDefendersValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.D, 8, 4);

            // This uses the same defender pool as the left check. Passing true switches to
            // counting lines that have at least two defenders placed.
            RightDefendersValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.D, 8, 4, true);
            RightDefendersValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.D, 8, 4, true);

            // Each forward position needs 4 healthy players and 4 placed in formations. This and
            // the next two checks follow the same pattern.
            LeftWingersValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.LW, 4, 4);
            LeftWingersValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.LW, 4, 4);

            CentersValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.C, 4, 4);
            CentersValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.C, 4, 4);

            RightWingersValidationMessage = GetFormationValidationMessage(PlayerList, EGamePlayerPosition.RW, 4, 4);
            RightWingersValidationBackground = GetFormationValidationBackgroundColor(PlayerList, EGamePlayerPosition.RW, 4, 4);

            // Special-team counts ignore position and formation lines and count only the
            // availability flag. Green requires an exact match, so for example 6 flagged players
            // show "6/5" on a yellow background, just like 4.
            var ppCount = PlayerList.Count(x => x.CurrentClub.IsUserClub && !x.IsInjured && x.ClubIsAvailableForPP);
            PPValidationMessage = $"{ppCount}/5";
            PPValidationBackground = ppCount == 5 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-yellow-background-light");

            // The penalty kill target is 4 rather than 5, so exactly 4 flagged healthy user-club
            // players turn it green.
            var pkCount = PlayerList.Count(x => x.CurrentClub.IsUserClub && !x.IsInjured && x.ClubIsAvailableForPK);
            PKValidationMessage = $"{pkCount}/4";
            PKValidationBackground = pkCount == 4 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-yellow-background-light");

            // Shootout uses the same rule as the power play, with a target of exactly 5.
            var soCount = PlayerList.Count(x => x.CurrentClub.IsUserClub && !x.IsInjured && x.ClubIsAvailableForSO);
            SOValidationMessage = $"{soCount}/5";
            SOValidationBackground = soCount == 5 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-yellow-background-light");

            UnlockInitialization();
        }

        /// <summary>
        /// Returns the "filled/required" text for one position. numInTeam counts healthy user-club
        /// players at the position. numInFormation counts those of them with any formation index
        /// above 0. The result is the formation count, capped at the requirement.
        /// </summary>
        private string GetFormationValidationMessage(List<GamePlayer> playerList, EGamePlayerPosition position, int requiredInTeam, int requiredInFormation, bool alternative = false) {
            int numInTeam = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured);
            int numInFormation = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured && x.ClubFormationIndex > 0);
            if (position == EGamePlayerPosition.D) {
                int leftCount = 0;
                int rightCount = 0;
                for (int i = 1; i <= 4; i++) {
                    int countInFormationInLine = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured && x.ClubFormationIndex == i);
                    leftCount += countInFormationInLine >= 1 ? 1 : 0;
                    rightCount += countInFormationInLine >= 2 ? 1 : 0;
                }

                numInFormation = alternative ? rightCount : leftCount;
            }

            // The two branches that return the raw count produce the same text. The only
            // difference is the cap: with at least 4 healthy centers in the team and 5 placed, the
            // text reads "4/4".
            if (numInTeam < requiredInTeam) {
                return $"{numInFormation}/{requiredInFormation}";
            }
            else {
                if (numInFormation < requiredInFormation) {
                    return $"{numInFormation}/{requiredInFormation}";
                }
                else {
                    return $"{requiredInFormation}/{requiredInFormation}";
                }
            }
        }

        /// <summary>
        /// Chooses the status brush from the same counts that GetFormationValidationMessage uses,
        /// including the per-line defender counting, so the two methods have to stay in step.
        /// </summary>
        private SolidColorBrush GetFormationValidationBackgroundColor(List<GamePlayer> playerList, EGamePlayerPosition position, int requiredInTeam, int requiredInFormation, bool alternative = false) {
            int numInTeam = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured);
            int numInFormation = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured && x.ClubFormationIndex > 0);
            if (position == EGamePlayerPosition.D) {
                int leftCount = 0;
                int rightCount = 0;
                for (int i = 1; i <= 4; i++) {
                    int countInFormationInLine = playerList.Count(x => x.CurrentClub.IsUserClub && x.Position == position && !x.IsInjured && x.ClubFormationIndex == i);
                    leftCount += countInFormationInLine >= 1 ? 1 : 0;
                    rightCount += countInFormationInLine >= 2 ? 1 : 0;
                }

                numInFormation = alternative ? rightCount : leftCount;
            }

            // An exact match is checked first, so it is green even when the team total is short.
            // Otherwise a team shortfall is red and a formation shortfall is yellow. For goalies,
            // one healthy goalie gives red, three healthy with one placed gives yellow, and two
            // placed gives green.
            if (numInFormation == requiredInFormation) {
                return ColorTheme.GetBrush("brush-widget-item-green-background-light");
            }
            else if (numInTeam < requiredInTeam) {
                return ColorTheme.GetBrush("brush-widget-item-red-background-light");
            }
            else {
                if (numInFormation < requiredInFormation) {
                    return ColorTheme.GetBrush("brush-widget-item-yellow-background-light");
                }
            }

            // This is reached only when the formation count exceeds the requirement while the team
            // has enough players, for example 5 centers placed, which shows "4/4".
            return Brushes.Transparent;
        }
    }
}
