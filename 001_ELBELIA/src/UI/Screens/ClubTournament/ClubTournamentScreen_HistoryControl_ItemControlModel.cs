/*
 * Holds the display state for one season row of the tournament history: the season label, the logo
 * models of the first, second and third clubs, and the row background. The constructor stores the
 * index, the year and the three statistics entries before calling InitializeModel, which derives
 * everything else from them. All three statistics entries and their Club must therefore be
 * non-null.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT;
    using ELBELIA.RT.Database.Entities;
    using System.Windows.Media;

    public class ClubTournamentScreen_HistoryControl_ItemControlModel : BaseModel {
        #region Bindable Properties

        public int Index {
            get => _index;
            set => SetField(ref _index, value);
        }
        int _index;

        /// <summary>
        /// SeasonYear stays numeric alongside SeasonText, which holds its formatted form.
        /// </summary>
        public int SeasonYear {
            get => _seasonYear;
            set => SetField(ref _seasonYear, value);
        }
        int _seasonYear;
        
        public string SeasonText {
            get => _seasonText;
            set => SetField(ref _seasonText, value);
        }
        string _seasonText;

        public GameClubStatistics FirstStatistics {
            get => _firstStatistics;
            set => SetField(ref _firstStatistics, value);
        }
        GameClubStatistics _firstStatistics;
        
        public GameClubStatistics SecondStatistics {
            get => _secondStatistics;
            set => SetField(ref _secondStatistics, value);
        }
        GameClubStatistics _secondStatistics;
        
        public GameClubStatistics ThirdStatistics {
            get => _thirdStatistics;
            set => SetField(ref _thirdStatistics, value);
        }
        GameClubStatistics _thirdStatistics;

        public LogoWithTextControlModel FirstClubControlModel {
            get => _firstClubControlModel;
            set => SetField(ref _firstClubControlModel, value);
        }
        LogoWithTextControlModel _firstClubControlModel;
        
        public LogoWithTextControlModel SecondClubControlModel {
            get => _secondClubControlModel;
            set => SetField(ref _secondClubControlModel, value);
        }
        LogoWithTextControlModel _secondClubControlModel;
        
        public LogoWithTextControlModel ThirdClubControlModel {
            get => _thirdClubControlModel;
            set => SetField(ref _thirdClubControlModel, value);
        }
        LogoWithTextControlModel _thirdClubControlModel;
        
        public SolidColorBrush BackgroundBrush {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }
        SolidColorBrush _backgroundBrush;
        #endregion

        /// <summary>
        /// index is the row's position among the shown seasons and only drives the alternating
        /// background; seasonYear is turned into display text through ToSeasonString.
        /// </summary>
        public ClubTournamentScreen_HistoryControl_ItemControlModel(int index, int seasonYear, GameClubStatistics firstStatistics, GameClubStatistics secondStatistics, GameClubStatistics thirdStatistics) {
            Index = index;
            SeasonYear = seasonYear;
            FirstStatistics = firstStatistics;
            SecondStatistics = secondStatistics;
            ThirdStatistics = thirdStatistics;
            InitializeModel();
        }

        public void InitializeModel() {
            // The lock guard makes a call that arrives while initialization is in progress return
            // at once.
            if (IsInitializationLocked) return;
            LockInitialization();

            SeasonText = SeasonYear.ToSeasonString();
            // All three podium clubs use the same LogoWithTextControlModel settings: empty text
            // and both optional flags false.
            FirstClubControlModel = new LogoWithTextControlModel(FirstStatistics.Club, "", false, false);
            SecondClubControlModel = new LogoWithTextControlModel(SecondStatistics.Club, "", false, false);
            ThirdClubControlModel = new LogoWithTextControlModel(ThirdStatistics.Club, "", false, false);
            // The row is highlighted when the user's club took any of the three places, checked
            // through the Club of each new logo model; otherwise even indices take the light brush
            // and odd ones the dark, so rows 0, 1, 2 read light, dark, light.
            BackgroundBrush = BackgroundBrush = FirstClubControlModel.Club.IsUserClub || SecondClubControlModel.Club.IsUserClub || ThirdClubControlModel.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : ((Index % 2) == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark"));

            UnlockInitialization();
        }
    }
}
