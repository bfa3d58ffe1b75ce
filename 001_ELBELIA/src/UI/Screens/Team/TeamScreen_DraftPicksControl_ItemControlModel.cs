/*
 * Prepares the display values for one row of the draft picks list. The constructor stores the
 * index and the pick, then runs InitializeModel. InitializeModel derives the row background, the
 * round and position labels, and a club logo model, all from the pick. The initialization lock of
 * the base class makes a call that arrives while the lock is held do nothing.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows.Media;

namespace ELBELIA.UI {
    public class TeamScreen_DraftPicksControl_ItemControlModel : BaseModel {
        private int _index;
        public int Index {
            get { return _index; }
            set { SetField(ref _index, value); }
        }
        private GameDraftPick _draftPick;
        public GameDraftPick DraftPick {
            get { return _draftPick; }
            set { SetField(ref _draftPick, value); }
        }
        private string _draftRound;
        public string DraftRound {
            get { return _draftRound; }
            set { SetField(ref _draftRound, value); }
        }
        private string _draftPosition;
        public string DraftPosition {
            get { return _draftPosition; }
            set { SetField(ref _draftPosition, value); }
        }
        private LogoWithTextControlModel _clubControlModel;
        public LogoWithTextControlModel ClubControlModel {
            get { return _clubControlModel; }
            set { SetField(ref _clubControlModel, value); }
        }
        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }

        public TeamScreen_DraftPicksControl_ItemControlModel(int index, GameDraftPick draftPick) {
            Index = index;
            DraftPick = draftPick;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) {
                return;
            }

            LockInitialization();
            // A pick owned by the user club gets the user highlight brush, and every other pick
            // gets the dark default row brush. DraftPick and its CurrentClub must be non-null
            // here.
            BackgroundBrush = DraftPick.CurrentClub.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            // The label is the round number followed by the localized word. For example, round 2
            // becomes "2. " plus the translated "round" text.
            DraftRound = $"{DraftPick.Round}. {GameLanguageService.Get("round")}";
            // Only the number and a trailing dot are shown, so position 15 becomes "15.".
            DraftPosition = $"{DraftPick.Position}.";
            // The logo and name shown in the row always come from the club that currently holds
            // the pick.
            ClubControlModel = new LogoWithTextControlModel(DraftPick.CurrentClub, "", false, false);
            UnlockInitialization();
        }
    }
}
