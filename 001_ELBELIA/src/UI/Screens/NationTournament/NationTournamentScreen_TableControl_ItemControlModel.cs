/*
 * One row of the standings table. The constructor converts a nation's statistics into display
 * strings (position, games, wins, overtime results, goals, goal difference, points) and creates a
 * logo control for the nation. It then picks a background that marks playoff places at the top,
 * relegation places at the bottom, or neither, and alternates light and dark shading by index. Any
 * row for the user's nation gets the user background in place of that colour.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class NationTournamentScreen_TableControl_ItemControlModel : BaseModel
    {
        #region Properties

        private int _index;
        public int Index
        {
            get => _index;
            set => SetField(ref _index, value);
        }

        private GameNationStatistics _statistics;
        public GameNationStatistics Statistics
        {
            get => _statistics;
            set => SetField(ref _statistics, value);
        }

        /// <summary>
        /// The total number of rows in the table. Together with RelegationCount it sets the first
        /// index that falls in the relegation zone.
        /// </summary>
        private int _clubsCount;
        public int ClubsCount
        {
            get => _clubsCount;
            set => SetField(ref _clubsCount, value);
        }

        private int _playoffCount;
        public int PlayoffCount
        {
            get => _playoffCount;
            set => SetField(ref _playoffCount, value);
        }

        private int _relegationCount;
        public int RelegationCount
        {
            get => _relegationCount;
            set => SetField(ref _relegationCount, value);
        }

        private string _position;
        public string Position
        {
            get => _position;
            set => SetField(ref _position, value);
        }

        private LogoWithTextControlModel _nationControlModel;
        public LogoWithTextControlModel NationControlModel
        {
            get => _nationControlModel;
            set => SetField(ref _nationControlModel, value);
        }

        private string _gp;
        public string GP
        {
            get => _gp;
            set => SetField(ref _gp, value);
        }

        private string _w;
        public string W
        {
            get => _w;
            set => SetField(ref _w, value);
        }

        private string _otw;
        public string OTW
        {
            get => _otw;
            set => SetField(ref _otw, value);
        }

        private string _otl;
        public string OTL
        {
            get => _otl;
            set => SetField(ref _otl, value);
        }

        private string _l;
        public string L
        {
            get => _l;
            set => SetField(ref _l, value);
        }

        private string _gfa;
        public string GFA
        {
            get => _gfa;
            set => SetField(ref _gfa, value);
        }

        private string _gpm;
        public string GPM
        {
            get => _gpm;
            set => SetField(ref _gpm, value);
        }

        private string _tp;
        public string TP
        {
            get => _tp;
            set => SetField(ref _tp, value);
        }

        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Index, ClubsCount, PlayoffCount and RelegationCount have to be set before
        /// InitializeModel, because the position text and the background read them.
        /// </summary>
        public NationTournamentScreen_TableControl_ItemControlModel(int index, GameNationStatistics statistics, int clubsCount, int playoffCount, int relegationCount)
        {
            // Set parameters
            Index = index;
            Statistics = statistics;
            ClubsCount = clubsCount;
            PlayoffCount = playoffCount;
            RelegationCount = relegationCount;

            // Initialize model
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set non-changing properties
        /// </summary>
        public void InitializeModel()
        {
            // Skip method if it's called more than once
            if (IsInitializationLocked == true) return;

            // Lock method
            LockInitialization();

            // Set controls
            Position = $"{Index + 1}.";
            NationControlModel = new LogoWithTextControlModel(Statistics.Nation, mirrored: false, opacity: 1);
            GP = $"{Statistics.GP}";
            W = $"{Statistics.W}";
            OTW = $"{Statistics.OTW}";
            OTL = $"{Statistics.OTL}";
            L = $"{Statistics.L}";
            // Goals for and against are shown as one "GF:GA" string. GPM falls back to an empty
            // string when the formatter returns null.
            GFA = $"{Statistics.GF}:{Statistics.GA}";
            GPM = Statistics.GPM.ToFormatedNumber(true) ?? "";
            TP = $"{Statistics.TP}";

            // Set background
            if (Index < PlayoffCount) BackgroundBrush = Index % 2 == 0 ?  ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-green-background-dark");
            else if (Index >= ClubsCount - RelegationCount) BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
            else BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            // Example with ClubsCount 8, PlayoffCount 4 and RelegationCount 1: indices 0 to 3 are
            // green, 4 to 6 use the default colour, and 7 is red, since 7 >= 8-1. The playoff
            // check comes first, so if the two zones overlap the playoff colour wins. In every
            // zone even indices use the light shade and odd indices the dark one. The user's
            // nation then overrides whichever colour was picked.
            BackgroundBrush = Statistics.Nation.IsUserNation == true ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush;

            // Unlock method
            UnlockInitialization();
        }

        #endregion
    }
}
