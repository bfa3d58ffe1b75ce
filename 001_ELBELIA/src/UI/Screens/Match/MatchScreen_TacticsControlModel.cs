/*
 * Builds the view state for one formation's tactics row on the match screen. The parameterless
 * constructor gives a collapsed placeholder that is never initialized. The other constructor
 * stores a club and a formation index and runs InitializeModel at once. InitializeModel reads two
 * integer ratings for that formation from Club.Tactics. It turns each rating into five square
 * visibilities plus a brush chosen from the rating.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class MatchScreen_TacticsControlModel : BaseModel
    {
        #region Model Parameters
        private GameClub _club;
        private int _formationIndex;
        #endregion

        #region View Model Properties
        private Visibility[] _tacticsSquareVisibilityArray;
        private SolidColorBrush _tacticsSquaresBackgroundBrush;
        private Visibility[] _timeSquareVisibilityArray;
        private SolidColorBrush _timeSquaresBackgroundBrush;
        #endregion
        #region Model Parameter Properties
        public GameClub Club { get => _club; set => SetField(ref _club, value); }
        public int FormationIndex { get => _formationIndex; set => SetField(ref _formationIndex, value); }
        #endregion
        #region Model View Properties
        public Visibility[] TacticsSquareVisibilityArray { get => _tacticsSquareVisibilityArray; set => SetField(ref _tacticsSquareVisibilityArray, value); }
        public SolidColorBrush TacticsSquaresBackgroundBrush { get => _tacticsSquaresBackgroundBrush; set => SetField(ref _tacticsSquaresBackgroundBrush, value); }
        public Visibility[] TimeSquareVisibilityArray { get => _timeSquareVisibilityArray; set => SetField(ref _timeSquareVisibilityArray, value); }
        public SolidColorBrush TimeSquaresBackgroundBrush { get => _timeSquaresBackgroundBrush; set => SetField(ref _timeSquaresBackgroundBrush, value); }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves Club unset and skips InitializeModel, so this instance is only a hidden
        /// placeholder. InitializeModel needs Club to be set before it runs.
        /// </summary>
        public MatchScreen_TacticsControlModel()
        {
            Visibility = Visibility.Collapsed;
        }
        public MatchScreen_TacticsControlModel(GameClub club, int formationIndex)
        {
            Visibility = Visibility.Visible;
            Club = club;
            FormationIndex = formationIndex;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            // A call arriving between LockInitialization and UnlockInitialization returns here
            // without rebuilding anything.
            if (IsInitializationLocked)
                return;
            LockInitialization();
            // The formation label is the index followed by a dot, so index 2 gives "2.".
            Language = new
            {
                FormationIndexText = $"{FormationIndex}."
            };

            int evaluation = (int)Club.Tactics.GetTacticsForIndex(FormationIndex);
            // Square k is visible when the rating is at least k. A rating of 0 shows one square, 2
            // shows three, and 4 or more shows all five. A negative rating shows none.
            TacticsSquareVisibilityArray = new[]
            {
                (evaluation >= 0).ToVisibility(),
                (evaluation >= 1).ToVisibility(),
                (evaluation >= 2).ToVisibility(),
                (evaluation >= 3).ToVisibility(),
                (evaluation >= 4).ToVisibility(),
            };
            // The brush is chosen from the raw rating, not from the count of visible squares.
            TacticsSquaresBackgroundBrush = evaluation.ToSquareBackgroundBrush();

            // The same five-square scheme as above, applied to the time value for the same
            // formation index.
            int time = (int)Club.Tactics.GetTimeForIndex(FormationIndex);
            TimeSquareVisibilityArray = new[]
            {
                (time >= 0).ToVisibility(),
                (time >= 1).ToVisibility(),
                (time >= 2).ToVisibility(),
                (time >= 3).ToVisibility(),
                (time >= 4).ToVisibility(),
            };
            TimeSquaresBackgroundBrush = time.ToSquareBackgroundBrush();

            UnlockInitialization();
        }
        #endregion
    }
}
