/*
 * Holds the view model for the match banner: score, minute, period, attendance, both clubs with
 * their league position, crest and brush sets, and roster and tactics buttons for the user's side.
 * InitializeModel computes every bound value once from the match and the database services. The
 * constructor calls it, and it is public so callers can run it again to refresh. Properties raise
 * change notifications through SetField. MatchProgressMessageModel reads the dark and light brush
 * arrays built here at indexes 0 to 2.
 */
using RT.Shared;
using System.Windows;
using System.Windows.Media;
using ELBELIA.UI;

using ELBELIA.Services;

using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Match;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.Models.Controls
{
    public class MatchBannerModel : BaseModel
    {
        private GameClubMatch _match;
        private Visibility _matchProgressVisibility;
        private int _minute;
        private string _minuteText;
        private string _periodText;
        private string _attendanceText;
        private int _homeScore;
        private int _awayScore;

        private string _homeClubName;
        private byte[] _homeClubImage;
        private SolidColorBrush[] _homeClubLightBrushes;
        private SolidColorBrush[] _homeClubDarkBrushes;
        private string _awayClubName;
        private byte[] _awayClubImage;
        private SolidColorBrush[] _awayClubLightBrushes;
        private SolidColorBrush[] _awayClubDarkBrushes;

        private ButtonModel _leftRosterButtonModel;
        private ButtonModel _leftTacticsButtonModel;
        private ButtonModel _rightRosterButtonModel;
        private ButtonModel _rightTacticsButtonModel;

        /// <summary>
        /// Assigning Match alone does not refresh the derived properties; InitializeModel has to
        /// run again.
        /// </summary>
        public GameClubMatch Match { get => _match; set => SetField(ref _match, value); }

        public Visibility MatchProgressVisibility { get => _matchProgressVisibility; set => SetField(ref _matchProgressVisibility, value); }
        public int Minute { get => _minute; set => SetField(ref _minute, value); }
        public string MinuteText { get => _minuteText; set => SetField(ref _minuteText, value); }
        public string PeriodText { get => _periodText; set => SetField(ref _periodText, value); }
        public string AttendanceText { get => _attendanceText; set => SetField(ref _attendanceText, value); }
        public int HomeScore { get => _homeScore; set => SetField(ref _homeScore, value); }
        public int AwayScore { get => _awayScore; set => SetField(ref _awayScore, value); }

        public string HomeClubName { get => _homeClubName; set => SetField(ref _homeClubName, value); }
        public byte[] HomeClubImage { get => _homeClubImage; set => SetField(ref _homeClubImage, value); }
        public SolidColorBrush[] HomeClubLightBrushes { get => _homeClubLightBrushes; set => SetField(ref _homeClubLightBrushes, value); }
        public SolidColorBrush[] HomeClubDarkBrushes { get => _homeClubDarkBrushes; set => SetField(ref _homeClubDarkBrushes, value); }
        public string AwayClubName { get => _awayClubName; set => SetField(ref _awayClubName, value); }
        public byte[] AwayClubImage { get => _awayClubImage; set => SetField(ref _awayClubImage, value); }
        public SolidColorBrush[] AwayClubLightBrushes { get => _awayClubLightBrushes; set => SetField(ref _awayClubLightBrushes, value); }
        public SolidColorBrush[] AwayClubDarkBrushes { get => _awayClubDarkBrushes; set => SetField(ref _awayClubDarkBrushes, value); }

        public ButtonModel LeftRosterButtonModel { get => _leftRosterButtonModel; set => SetField(ref _leftRosterButtonModel, value); }
        public ButtonModel LeftTacticsButtonModel { get => _leftTacticsButtonModel; set => SetField(ref _leftTacticsButtonModel, value); }
        public ButtonModel RightRosterButtonModel { get => _rightRosterButtonModel; set => SetField(ref _rightRosterButtonModel, value); }
        public ButtonModel RightTacticsButtonModel { get => _rightTacticsButtonModel; set => SetField(ref _rightTacticsButtonModel, value); }

        /// <summary>
        /// InitializeModel dereferences Progress, HomeClub and AwayClub, so the match must have all
        /// three set.
        /// </summary>
        public MatchBannerModel(GameClubMatch match)
        {
            this.Match = match;
            InitializeModel();
        }

        public void InitializeModel()
        {
            // Ready for match
            var userMatchReady = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
            var matchSimulation = GameClubMatchService.IsServiceRunning;

            // Change match basic props
            MatchProgressVisibility = (Match.Progress.Minute > 0).ToVisibility();
            Minute = Match.Progress.Minute;
            MinuteText = Match.Progress.ToMatchMinuteString();
            PeriodText = Match.Progress.ToMatchPeriodString();
            AttendanceText = Match.Progress.ToMatchAttendanceString(Match.HomeClub.IsUserClub);
            HomeScore = Match.Progress.HomeScore;
            AwayScore = Match.Progress.AwayScore;

            // Change home club props
            var homeClubStatistics = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(Match.HomeClub.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false);
            var awayClubStatistics = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(Match.AwayClub.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false);
            HomeClubName = $"{Match.HomeClub.CurrentName} ({homeClubStatistics.FindIndex(x => x.Club.Id == Match.HomeClub.Id) + 1}.)";
            HomeClubImage = Match.HomeClub.Image;
            // The foreground color yields the light set and the background color yields the dark
            // set, each built by GetThreeBrushes with 50.
            HomeClubLightBrushes = Match.HomeClub.ForegroundColorBrush.GetThreeBrushes(50);
            HomeClubDarkBrushes = Match.HomeClub.BackgroundColorBrush.GetThreeBrushes(50);

            // Change away club props
            AwayClubName = $"{Match.AwayClub.CurrentName} ({awayClubStatistics.FindIndex(x => x.Club.Id == Match.AwayClub.Id) + 1}.)";
            AwayClubImage = Match.AwayClub.Image;
            AwayClubLightBrushes = Match.AwayClub.ForegroundColorBrush.GetThreeBrushes(50);
            AwayClubDarkBrushes = Match.AwayClub.BackgroundColorBrush.GetThreeBrushes(50);

            // Left buttons
            LeftRosterButtonModel = new ButtonModel
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/People_128x128.png", System.UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("roster"),
                IsEnabled = userMatchReady && !matchSimulation,
                Visibility = Match.HomeClub.IsUserClub.ToVisibility()
            };
            LeftTacticsButtonModel = new ButtonModel
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/Tactics_128x128.png", System.UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("tactics"),
                IsEnabled = userMatchReady && !matchSimulation,
                Visibility = Match.HomeClub.IsUserClub.ToVisibility()
            };

            // Right buttons
            RightRosterButtonModel = new ButtonModel
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/People_128x128.png", System.UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("roster"),
                IsEnabled = userMatchReady && !matchSimulation,
                Visibility = Match.AwayClub.IsUserClub.ToVisibility()
            };
            RightTacticsButtonModel = new ButtonModel
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/Tactics_128x128.png", System.UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("tactics"),
                IsEnabled = userMatchReady && !matchSimulation,
                Visibility = Match.AwayClub.IsUserClub.ToVisibility()
            };
        }

        /// <summary>
        /// All roster buttons share this action; the mode travels as the enum name in string form,
        /// produced by interpolation.
        /// </summary>
        public void RosterButtonClickAction()
        {
            GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        public void TacticsButtonClickAction()
        {
            // The tactics screen opens in its basic formations mode, passed the same way as the
            // enum name.
            GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Tactics, $"{ETacticsScreenMode.BasicFormationsInfo}");
        }
    }
}
