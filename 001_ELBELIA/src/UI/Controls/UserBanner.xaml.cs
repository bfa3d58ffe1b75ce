/*
 * Builds the banner for the user's club: the club name with its table position, the club and
 * nation images, light and dark brush shades, up to 15 trophy entries and a set of navigation
 * buttons. Some buttons carry warning flags taken from validation and league services. Both models
 * do all their work in InitializeModel, which their constructors call. InitializeModel returns
 * early while IsInitializationLocked is set, and otherwise brackets its work with
 * LockInitialization and UnlockInitialization. The UserBanner code-behind passes each mouse press
 * to a matching model action, and each action moves to one game screen.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using RT.Shared;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    /// <summary>
    /// Turns one GameUserStatistics record, taken from a club placing first, second or third, into
    /// a short trophy label and three placing visibilities.
    /// </summary>
    public class UserBannerTrophyModel : BaseModel
    {
        #region Fields

        private GameUserStatistics _statistics;
        private string _trophyName;
        private Visibility _winnerTrophyImageVisibility;
        private Visibility _runnerUpTrophyImageVisibility;
        private Visibility _thirdTrophyImageVisibility;

        #endregion Fields

        #region Properties

        public GameUserStatistics Statistics
        {
            get => _statistics;
            set => SetField(ref _statistics, value);
        }

        public string TrophyName
        {
            get => _trophyName;
            set => SetField(ref _trophyName, value);
        }

        public Visibility WinnerTrophyImageVisibility
        {
            get => _winnerTrophyImageVisibility;
            set => SetField(ref _winnerTrophyImageVisibility, value);
        }

        public Visibility RunnerUpTrophyImageVisibility
        {
            get => _runnerUpTrophyImageVisibility;
            set => SetField(ref _runnerUpTrophyImageVisibility, value);
        }

        public Visibility ThirdTrophyImageVisibility
        {
            get => _thirdTrophyImageVisibility;
            set => SetField(ref _thirdTrophyImageVisibility, value);
        }

        #endregion Properties

        #region Constructors

        public UserBannerTrophyModel(GameUserStatistics statistics)
        {
            Statistics = statistics;

            InitializeModel();
        }

        #endregion Constructors

        #region Methods

        public void InitializeModel()
        {
            // If IsInitializationLocked is already set, the method returns before any property
            // changes.
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            // League names are compared by exact, case-sensitive string equality against
            // League.CurrentName. A match uses the league's own name as the label.
            var topLeaguesShortNames = new[] { "NHL", "KHL", "AHL", "ECHL" };

            // A record without a league is labelled "CHL" when its tournament is ChampionsLeague,
            // and "UNK" otherwise.
            if (Statistics.ClubStatistics.League == null)
            {
                if (Statistics.ClubStatistics.Tournament == EGameClubTournament.ChampionsLeague)
                {
                    TrophyName = "CHL";
                }
                else
                {
                    TrophyName = "UNK";
                }
            }
            else
            {
                if (topLeaguesShortNames.Contains(Statistics.ClubStatistics.League.CurrentName))
                {
                    TrophyName = Statistics.ClubStatistics.League.CurrentName;
                }
                else
                {
                    // Any other league is labelled by its rank among its nation's leagues, sorted
                    // by MaxQuality from highest to lowest. For example, if a nation's leagues
                    // sort as A, B, C and the record's league is B, IndexOf gives 1 and the label
                    // is the nation's ThreeLetters followed by "2". A league missing from the list
                    // gives IndexOf -1 and the suffix "0".
                    var leagueList = GameDatabaseService.GetLeagueList(Statistics.ClubStatistics.League.Nation).OrderByDescending(x => x.MaxQuality).ToList();
                    TrophyName = $"{Statistics.ClubStatistics.League.Nation.ThreeLetters}{leagueList.IndexOf(Statistics.ClubStatistics.League) + 1}";
                }
            }

            // The three flags are set independently, each straight from the matching IsWinner,
            // IsRunnerUp or IsThird value.
            WinnerTrophyImageVisibility = Statistics.ClubStatistics.IsWinner.ToVisibility();
            RunnerUpTrophyImageVisibility = Statistics.ClubStatistics.IsRunnerUp.ToVisibility();
            ThirdTrophyImageVisibility = Statistics.ClubStatistics.IsThird.ToVisibility();

            UnlockInitialization();
        }

        #endregion Methods
    }

    /// <summary>
    /// Holds everything the user banner displays. The whole state is read from GameDatabaseService
    /// and related services when InitializeModel runs.
    /// </summary>
    public class UserBannerModel : BaseModel
    {
        #region Fields

        private string _userNameAndSurname;
        private string _clubName;
        private byte[] _clubImage;
        private SolidColorBrush[] _clubLightBrushes;
        private SolidColorBrush[] _clubDarkBrushes;
        private byte[] _nationImage;
        private SmartCollection<UserBannerTrophyModel> _trophyModelCollection;
        private ButtonModel _messagesButtonModel;
        private ButtonModel _searchButtonModel;
        private ButtonModel _draftButtonModel;
        private ButtonModel _rosterButtonModel;
        private ButtonModel _tacticsButtonModel;
        private ButtonModel _transfersButtonModel;
        private ButtonModel _statisticsButtonModel;
        private ButtonModel _leaguesButtonModel;
        private ButtonModel _clubTournamentsButtonModel;
        private ButtonModel _nationTournamentsButtonModel;
        private ButtonModel _financesButtonModel;
        private ButtonModel _facilitiesButtonModel;

        #endregion Fields

        #region Properties

        public string UserNameAndSurname
        {
            get => _userNameAndSurname;
            set => SetField(ref _userNameAndSurname, value);
        }

        public string ClubName
        {
            get => _clubName;
            set => SetField(ref _clubName, value);
        }

        public byte[] ClubImage
        {
            get => _clubImage;
            set => SetField(ref _clubImage, value);
        }

        public SolidColorBrush[] ClubLightBrushes
        {
            get => _clubLightBrushes;
            set => SetField(ref _clubLightBrushes, value);
        }

        public SolidColorBrush[] ClubDarkBrushes
        {
            get => _clubDarkBrushes;
            set => SetField(ref _clubDarkBrushes, value);
        }

        public byte[] NationImage
        {
            get => _nationImage;
            set => SetField(ref _nationImage, value);
        }

        public SmartCollection<UserBannerTrophyModel> TrophyModelCollection
        {
            get => _trophyModelCollection;
            set => SetField(ref _trophyModelCollection, value);
        }

        public ButtonModel MessagesButtonModel
        {
            get => _messagesButtonModel;
            set => SetField(ref _messagesButtonModel, value);
        }

        public ButtonModel SearchButtonModel
        {
            get => _searchButtonModel;
            set => SetField(ref _searchButtonModel, value);
        }

        public ButtonModel DraftButtonModel
        {
            get => _draftButtonModel;
            set => SetField(ref _draftButtonModel, value);
        }

        public ButtonModel RosterButtonModel
        {
            get => _rosterButtonModel;
            set => SetField(ref _rosterButtonModel, value);
        }

        public ButtonModel TacticsButtonModel
        {
            get => _tacticsButtonModel;
            set => SetField(ref _tacticsButtonModel, value);
        }

        public ButtonModel TransfersButtonModel
        {
            get => _transfersButtonModel;
            set => SetField(ref _transfersButtonModel, value);
        }

        public ButtonModel StatisticsButtonModel
        {
            get => _statisticsButtonModel;
            set => SetField(ref _statisticsButtonModel, value);
        }

        public ButtonModel LeaguesButtonModel
        {
            get => _leaguesButtonModel;
            set => SetField(ref _leaguesButtonModel, value);
        }

        public ButtonModel ClubTournamentsButtonModel
        {
            get => _clubTournamentsButtonModel;
            set => SetField(ref _clubTournamentsButtonModel, value);
        }

        public ButtonModel NationTournamentsButtonModel
        {
            get => _nationTournamentsButtonModel;
            set => SetField(ref _nationTournamentsButtonModel, value);
        }

        public ButtonModel FinancesButtonModel
        {
            get => _financesButtonModel;
            set => SetField(ref _financesButtonModel, value);
        }

        public ButtonModel FacilitiesButtonModel
        {
            get => _facilitiesButtonModel;
            set => SetField(ref _facilitiesButtonModel, value);
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// All data is loaded at construction time, so the banner reflects the database only as of
        /// that moment. A later call to InitializeModel rebuilds every property.
        /// </summary>
        public UserBannerModel()
        {
            InitializeModel();
        }

        #endregion Constructors

        #region Methods

        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            UserNameAndSurname = GameDatabaseService.User.NameAndSurname;
            // Gets the statistics for the user club's league in the current season, in the order
            // returned by OrderStatistics, so that the club's table position can be read from its
            // index.
            var statisticsList = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(GameDatabaseService.User.Club.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false);
            // The index is converted to a 1-based position: a club at index 2 shows as 3. If the
            // club is not found, FindIndex returns -1 and the position shows as 0.
            var clubTablePosition = statisticsList.FindIndex(x => x.Club.Id == GameDatabaseService.User.Club.Id) + 1;
            // In debug mode the board happiness and base attendance percentages are appended, for
            // example "Name (3.) 75% / 60%". Otherwise only the name and position are shown.
            ClubName = GameSettingsService.Debug
                ? $"{GameDatabaseService.User.Club.CurrentName} ({clubTablePosition}.) {GameDatabaseService.User.BoardHappiness}% / {GameDatabaseService.User.BaseAttendance}%"
                : $"{GameDatabaseService.User.Club.CurrentName} ({clubTablePosition}.)";
            ClubImage = GameDatabaseService.User.Club.Image;
            // The light shades come from the club's foreground brush and the dark shades from its
            // background brush. Both arrays are built by GetThreeBrushes with the argument 50.
            ClubLightBrushes = GameDatabaseService.User.Club.ForegroundColorBrush.GetThreeBrushes(50);
            ClubDarkBrushes = GameDatabaseService.User.Club.BackgroundColorBrush.GetThreeBrushes(50);
            NationImage = GameDatabaseService.User.Club.Nation.Image;

            // A new collection replaces the old one on each run instead of clearing it, so any
            // binding gets a fresh instance.
            TrophyModelCollection = new SmartCollection<UserBannerTrophyModel>();
            // Only records with a top-three placing are kept. Records without a league
            // (tournaments) come first. Within that, the order is winners, then runners-up, then
            // thirds, then league Quality from highest to lowest, with league-less records counted
            // as 100. At most 15 are kept. For example, a Champions League third is listed before
            // a league win with Quality 80, because the League == null key is checked first.
            foreach (var userStatistics in GameDatabaseService.GetUserStatisticsList()
                .Where(x => x.ClubStatistics.IsWinner || x.ClubStatistics.IsRunnerUp || x.ClubStatistics.IsThird)
                .OrderByDescending(x => x.ClubStatistics.League == null)
                .ThenByDescending(x => x.ClubStatistics.IsWinner)
                .ThenByDescending(x => x.ClubStatistics.IsRunnerUp)
                .ThenByDescending(x => x.ClubStatistics.IsThird)
                .ThenByDescending(x => x.ClubStatistics.League == null ? 100 : x.ClubStatistics.League.Quality)
                .Take(15).ToList())
            {
                TrophyModelCollection.Add(new UserBannerTrophyModel(userStatistics));
            }

            // Every button is created with IsEnabled true. WarningVisibility is set only on
            // roster, tactics, transfers and finances.
            MessagesButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Envelope_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("messages"),
                IsEnabled = true
            };

            SearchButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Magnifier_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("search"),
                IsEnabled = true,
            };

            // The roster warning shows when roster validation returns at least one entry.
            RosterButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/People_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("roster"),
                IsEnabled = true,
                WarningVisibility = (GameValidationService.ValidateUserClubRoster().Count > 0).ToVisibility()
            };

            DraftButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Click_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("draft"),
                IsEnabled = true
            };

            // The tactics warning uses the same rule, based on the formation validation result.
            TacticsButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Tactics_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("tactics"),
                IsEnabled = true,
                WarningVisibility = (GameValidationService.ValidateUserClubFormations().Count > 0).ToVisibility()
            };

            // The transfers warning shows only when the current game date equals the transfer
            // deadline of the user club's league.
            TransfersButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Transfer_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("transfers"),
                IsEnabled = true,
                WarningVisibility = (GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League) == GameDatabaseService.Constants.CurrentDate).ToVisibility()
            };

            StatisticsButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Columns_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("stats"),
                IsEnabled = true
            };

            LeaguesButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Chart_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("leagues"),
                IsEnabled = true
            };

            ClubTournamentsButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Trophy_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("club_tournaments"),
                IsEnabled = true
            };

            NationTournamentsButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Earth_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("nation_tournaments"),
                IsEnabled = true
            };

            // The finances warning is taken directly from the boolean result of
            // ValidateNewSponsorOffers.
            FinancesButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Money_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("finances"),
                IsEnabled = true,
                WarningVisibility = (GameValidationService.ValidateNewSponsorOffers()).ToVisibility()
            };

            FacilitiesButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Arena_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("facilities"),
                IsEnabled = true
            };

            UnlockInitialization();
        }

        /// <summary>
        /// Goes to the same screen and mode as RosterButtonClickAction.
        /// </summary>
        public void UserClubLinkClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        public void MessagesButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Messages);
        }

        public void SearchButtonClickAction()
        {
            // Search opens the Team screen in Search mode without an entity id.
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Search}");
        }

        public void RosterButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        public void DraftButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Draft}");
        }

        public void TacticsButtonClickAction()
        {
            // Tactics always opens in BasicFormationsInfo mode.
            GameScreenService.MoveToScreen(EGameScreen.Tactics, $"{ETacticsScreenMode.BasicFormationsInfo}");
        }

        public void TransfersButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Transfers);
        }

        public void StatisticsButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Statistics);
        }

        public void LeaguesButtonClickAction()
        {
            // Leagues opens the League screen without an id, unlike the league link in
            // LogoWithTextControlModel, which passes one.
            GameScreenService.MoveToScreen(EGameScreen.League);
        }

        public void ClubTournamentsButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.ClubTournament);
        }

        public void NationTournamentsButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.NationTournament);
        }

        public void FinancesButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Finances);
        }

        public void FacilitiesButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Facilities);
        }

        #endregion Methods
    }

    public partial class UserBanner : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns null when the DataContext is not a UserBannerModel.
        /// </summary>
        public UserBannerModel Model => DataContext as UserBannerModel;

        public UserBanner() => InitializeComponent();

        /// <summary>
        /// Each handler passes one control's left mouse press to the matching model action. None of
        /// them checks the button's IsEnabled value.
        /// </summary>
        private void UserClubLink_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.UserClubLinkClickAction();
        private void MessagesButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.MessagesButtonClickAction();
        private void RosterButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.RosterButtonClickAction();
        private void SearchButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.SearchButtonClickAction();
        private void DraftButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.DraftButtonClickAction();
        private void TacticsButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.TacticsButtonClickAction();
        private void TransfersButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.TransfersButtonClickAction();
        private void StatisticsButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.StatisticsButtonClickAction();
        private void LeaguesButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.LeaguesButtonClickAction();
        private void ClubTournamentsButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.ClubTournamentsButtonClickAction();
        private void NationTournamentsButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.NationTournamentsButtonClickAction();
        private void FinancesButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.FinancesButtonClickAction();
        private void FacilitiesButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.FacilitiesButtonClickAction();
    }
}
