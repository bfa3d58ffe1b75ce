/*
 * Builds the display state for one row of a club tournament fixture list from a single match. The
 * constructor stores the row index and the match, then InitializeModel derives the left and right
 * club logo models, the result text and the row background. Index and Match must be set before
 * that call because InitializeModel reads both.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT;
    using ELBELIA.RT.Database;
    using ELBELIA.RT.Database.Common;
    using ELBELIA.RT.Database.Entities;
    using System;
    using System.Windows;
    using System.Windows.Media;

    public class ClubTournamentScreen_FixturesControl_ItemControlModel : BaseModel {
        #region Bindable Properties

        public int Index {
            get => _index;
            set => SetField(ref _index, value);
        }
        int _index;

        public GameClubMatch Match {
            get => _match;
            set => SetField(ref _match, value);
        }
        GameClubMatch _match;

        public LogoWithTextControlModel LeftNationControlModel {
            get => _leftNationControlModel;
            set => SetField(ref _leftNationControlModel, value);
        }
        LogoWithTextControlModel _leftNationControlModel;

        public LogoWithTextControlModel RightNationControlModel {
            get => _rightNationControlModel;
            set => SetField(ref _rightNationControlModel, value);
        }
        LogoWithTextControlModel _rightNationControlModel;

        public string Result {
            get => _result;
            set => SetField(ref _result, value);
        }
        string _result;

        public SolidColorBrush BackgroundBrush {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }
        SolidColorBrush _backgroundBrush;
        #endregion

        /// <summary>
        /// Match must not be null, because InitializeModel dereferences it and its HomeClub and
        /// AwayClub straight away.
        /// </summary>
        public ClubTournamentScreen_FixturesControl_ItemControlModel(int index, GameClubMatch match) {
            Index = index;
            Match = match;
            InitializeModel();
        }

        public void InitializeModel() {
            // Returns without doing anything while the initialization lock is held; the lock is
            // taken here and released only after every derived property is set.
            if (IsInitializationLocked) return;
            LockInitialization();

            LeftNationControlModel = new LogoWithTextControlModel(Match.HomeClub, "");
            RightNationControlModel = new LogoWithTextControlModel(Match.AwayClub, "", false, false);
            Result = Match.Result.ToMatchResultString();
            // A row involving the user's club in either slot gets the user highlight; otherwise
            // rows alternate by index parity, so index 4 takes the light brush and index 3 the
            // dark one.
            BackgroundBrush = Match.HomeClub.IsUserClub || Match.AwayClub.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : ((Index % 2) == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark"));

            UnlockInitialization();
        }
    }
}
