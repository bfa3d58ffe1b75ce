/*
 * Builds the state behind the game toolbar: a debug line, the calendar date and weekday,
 * board-happiness squares, finances, six navigation buttons, an exit dialog model and a
 * context-dependent big button. InitializeModel reads global game services and assigns each result
 * through SetField, bracketed by the base class's initialization lock. GetBigButtonModel picks the
 * big button's colours and text from the current-date user match, the match service state and
 * validation results. BigButtonClickAction routes the player using the same conditions, then
 * rebuilds the big button. The two-argument constructor marks the toolbar as sitting on the match
 * screen and keeps the progress reporters handed to the full-match simulation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Match;
using ELBELIA.RT.Services.Settings;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
    public class ToolbarModel : BaseModel
    {
        #region Variables

        /// <summary>
        /// Only filled when the Debug setting is on during initialization; otherwise it stays null.
        /// </summary>
        private string _debugInfo;
        #region Models

        #region Main

        /// <summary>
        /// Becomes true only through the progress constructor. It switches Save visibility and
        /// selects the in-match branches of both the big button builder and the click handler.
        /// </summary>
        private bool _isInMatchScreen;
        #endregion

        #region Match
        /// <summary>
        /// Progress reporters passed straight to GameClubMatchService.FullMatch. They are null when
        /// the parameterless constructor is used.
        /// </summary>
        private Progress<GameTeamMatchScoreProgress> _matchScoreProgressAction;
        private Progress<GameTeamMatchTextProgress> _matchTextProgressAction;


        #endregion

        #region Calendar

        private string _currentDate;
        private string _currentDay;

        #endregion

        #region User

        /// <summary>
        /// Four entries, one per happiness threshold (20, 40, 60, 80), filled in InitializeModel.
        /// </summary>
        private Visibility[] _boardHappinnessSquareVisibilityArray;
        private SolidColorBrush _boardHappinnessSquareBackgroundBrush;
        private string _financesText;
        private SolidColorBrush _financesBackgroundBrush;

        #endregion

        #region Buttons

        private ButtonModel _backButtonModel;
        private ButtonModel _saveButtonModel;
        private ButtonModel _loadButtonModel;
        private ButtonModel _settingsButtonModel;
        private ButtonModel _menuButtonModel;
        private ButtonModel _exitButtonModel;

        #endregion
        #region Exit Game

        /// <summary>
        /// Exit confirmation model. Initialization creates it Collapsed, and ExitButtonClickAction
        /// swaps in a Visible instance.
        /// </summary>
        private ToolbarExitGameModel _toolbarExitGameModel;

        #endregion

        #region Big Button

        /// <summary>
        /// Rebuilt after every big-button click so its text and colours follow the new match state.
        /// </summary>
        private ButtonModel _bigButtonModel;

        #endregion

        #endregion

        #endregion



        #region Properties

        public string DebugInfo
        {
            get => _debugInfo;
            set => SetField(ref _debugInfo, value);
        }

        #region Main

        public bool IsInMatchScreen
        {
            get => _isInMatchScreen;
            set => SetField(ref _isInMatchScreen, value);
        }

        #endregion

        #region Match
        public Progress<GameTeamMatchScoreProgress> MatchScoreProgressAction
        {
            get => _matchScoreProgressAction;
            set => SetField(ref _matchScoreProgressAction, value);
        } 
        
        public Progress<GameTeamMatchTextProgress> MatchTextProgressAction
        {
            get => _matchTextProgressAction;
            set => SetField(ref _matchTextProgressAction, value);
        }
        #endregion

        #region Calendar

        public string CurrentDate
        {
            get => _currentDate;
            set => SetField(ref _currentDate, value);
        }

        public string CurrentDay
        {
            get => _currentDay;
            set => SetField(ref _currentDay, value);
        }

        #endregion

        #region User

        public Visibility[] BoardHappinnessSquareVisibilityArray
        {
            get => _boardHappinnessSquareVisibilityArray;
            set => SetField(ref _boardHappinnessSquareVisibilityArray, value);
        }

        public SolidColorBrush BoardHappinnessSquareBackgroundBrush
        {
            get => _boardHappinnessSquareBackgroundBrush;
            set => SetField(ref _boardHappinnessSquareBackgroundBrush, value);
        }

        public string FinancesText
        {
            get => _financesText;
            set => SetField(ref _financesText, value);
        }

        public SolidColorBrush FinancesBackgroundBrush
        {
            get => _financesBackgroundBrush;
            set => SetField(ref _financesBackgroundBrush, value);
        }

        #endregion

        #region Buttons

        public ButtonModel BackButtonModel
        {
            get => _backButtonModel;
            set => SetField(ref _backButtonModel, value);
        }

        public ButtonModel SaveButtonModel
        {
            get => _saveButtonModel;
            set => SetField(ref _saveButtonModel, value);
        }

        public ButtonModel LoadButtonModel
        {
            get => _loadButtonModel;
            set => SetField(ref _loadButtonModel, value);
        }

        public ButtonModel SettingsButtonModel
        {
            get => _settingsButtonModel;
            set => SetField(ref _settingsButtonModel, value);
        }

        public ButtonModel MenuButtonModel
        {
            get => _menuButtonModel;
            set => SetField(ref _menuButtonModel, value);
        }

        public ButtonModel ExitButtonModel
        {
            get => _exitButtonModel;
            set => SetField(ref _exitButtonModel, value);
        }

        #endregion
        #region Exit Game

        public ToolbarExitGameModel ToolbarExitGameModel
        {
            get => _toolbarExitGameModel;
            set => SetField(ref _toolbarExitGameModel, value);
        }

        #endregion

        #region Big Button

        public ButtonModel BigButtonModel
        {
            get => _bigButtonModel;
            set => SetField(ref _bigButtonModel, value);
        }

        #endregion
        #endregion



        #region Constructor

        public ToolbarModel()
        {
            InitializeModel();
        }

        public ToolbarModel(Progress<GameTeamMatchScoreProgress> matchScoreProgressAction, Progress<GameTeamMatchTextProgress> matchTextProgressAction)
        {
            // These must be set before InitializeModel, because Save visibility and
            // GetBigButtonModel both read IsInMatchScreen while building.
            IsInMatchScreen = true;
            MatchScoreProgressAction = matchScoreProgressAction;
            MatchTextProgressAction = matchTextProgressAction;

            InitializeModel();
        }

        #endregion



        #region Initialization

        public void InitializeModel()
        {
            // If the lock is already held, the call returns and every property keeps its current
            // value. Otherwise LockInitialization and UnlockInitialization bracket the whole
            // rebuild.
            if (IsInitializationLocked)
                return;
            LockInitialization();

            #region Main

            // Each of the three settings is printed as TRUE or FALSE in upper case.
            if (GameSettingsService.Debug)
                DebugInfo = $"AUTOMATIC MODE: {(GameSettingsService.AutomaticMode ? "TRUE" : "FALSE")} | PARALLELISM: {(GameSettingsService.Parallelism ? "TRUE" : "FALSE")} | CACHING: {(GameSettingsService.Caching ? "TRUE" : "FALSE")}";

            #endregion

            #region Calendar

            CurrentDate = GameDatabaseService.Constants.CurrentDate.ToDateString();
            // The weekday enum name is lowercased (for example "monday") and used as a language
            // key. The translation is wrapped in parentheses.
            CurrentDay = $"({GameLanguageService.Get($"{GameDatabaseService.Constants.CurrentDate.DayOfWeek}".ToLower())})";

            #endregion

            #region User

            // Both flags are read once here and shared by the Save, Load, Settings and Menu
            // visibility rules below.
            var isUserClubMatchInProgress = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
            var isServiceRunning = GameClubMatchService.IsServiceRunning;

            var boardHappinness = GameUserService.GetUserBoardHappiness(true);

            // The comparisons are strict. Example: a happiness of 55 gives true, true, false,
            // false, while exactly 40 sets only the first flag.
            BoardHappinnessSquareVisibilityArray = new[]
            {
                (boardHappinness > 20).ToVisibility(),
                (boardHappinness > 40).ToVisibility(),
                (boardHappinness > 60).ToVisibility(),
                (boardHappinness > 80).ToVisibility()
            };

            // Counts the Visible entries, from 0 to 4, and maps that count to a brush. Example:
            // happiness 55 gives two Visible entries, so the count 2 chooses the brush.
            BoardHappinnessSquareBackgroundBrush = BoardHappinnessSquareVisibilityArray.Count(x => x == Visibility.Visible).ToSquareBackgroundBrush();


            FinancesText = GameDatabaseService.User.Finances.ToMoneyString(true);

            // Zero finances count as non-negative and get the positive background.
            FinancesBackgroundBrush = GameDatabaseService.User.Finances >= 0
                ? ColorTheme.GetBrush("brush-toolbar-finances-positive-background")
                : ColorTheme.GetBrush("brush-toolbar-finances-negative-background");

            #endregion

            #region Buttons

            // Back is the only button gated by IsEnabled, and only when a previous screen exists.
            // The other buttons use Visibility instead.
            BackButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover"),
                IsEnabled = GameScreenService.CanMoveToPreviousScreen()
            };
            // Save appears only off the match screen, with no match service running and no user
            // match in progress today.
            SaveButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Save_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover"),
                Visibility = (!IsInMatchScreen && !isServiceRunning && !isUserClubMatchInProgress).ToVisibility()
            };
            // Load, Settings and Menu are hidden only while the match service runs. Exit sets no
            // Visibility and keeps ButtonModel's default.
            LoadButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Load_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover"),
                Visibility = (!isServiceRunning).ToVisibility()
            };
            SettingsButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Gears_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover"),
                Visibility = (!isServiceRunning).ToVisibility()
            };
            MenuButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Menu_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover"),
                Visibility = (!isServiceRunning).ToVisibility()
            };
            ExitButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Exit_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_button-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_button-background-hover")
            };

            #endregion

            #region Exit Game

            // Every initialization resets the exit dialog to collapsed.
            ToolbarExitGameModel = new ToolbarExitGameModel(Visibility.Collapsed);

            #endregion

            #region Big Button

            BigButtonModel = GetBigButtonModel();
            #endregion

            UnlockInitialization();
        }

        /// <summary>
        /// Checks cases in a fixed order: no playable match or automatic mode, then the match
        /// screen, then validation errors, then the go-to-match case. Each case returns its own
        /// ButtonModel.
        /// </summary>
        private ButtonModel GetBigButtonModel()
        {
            var userClubMatch = GameDatabaseService.GetUserClubMatchForCurrentDate();
            var isServiceRunning = GameClubMatchService.IsServiceRunning;

            // The continue style covers no match today, an already played match, or automatic
            // mode. On the season's last day the text uses the "new_season" key instead of
            // "continue".
            if (userClubMatch == null || userClubMatch.WasPlayed || GameSettingsService.AutomaticMode)
                return new ButtonModel
                {
                    DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-continue-background"),
                    LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-continue-background-hover"),
                    Text = GameConstantsService.IsSeasonLastDay()
                        ? GameLanguageService.Get("new_season")
                        : GameLanguageService.Get("continue")
                };

            // From here on, an unplayed user match exists today and automatic mode is off.
            if (IsInMatchScreen)
            {
                if (isServiceRunning)
                {
                    // "Wait" is shown once cancellation has been requested, or when the match type
                    // is Instant or Periods. Any other running match type gets a "stop" button,
                    // which the click handler turns into a cancellation request.
                    if (GameClubMatchService.ServiceCancellation.IsCancellationRequested ||
                        GameSettingsService.MatchType == EGameMatchTypeSettings.Instant ||
                        GameSettingsService.MatchType == EGameMatchTypeSettings.Periods)
                        return new ButtonModel
                        {
                            DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_wait-background"),
                            LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_wait-background-hover"),
                            Text = $"{GameLanguageService.Get("wait")}..."
                        };

                    return new ButtonModel
                    {
                        DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_stop-background"),
                        LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_stop-background-hover"),
                        Text = $"{GameLanguageService.Get("stop")}"
                    };
                }

                // The match screen with no service running shows "continue". Clicking it starts
                // FullMatch for the day's match.
                return new ButtonModel
                {
                    DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_continue-background"),
                    LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-match_continue-background-hover"),
                    Text = $"{GameLanguageService.Get("continue")}"
                };
            }

            // Concat is lazy. The formation results are enumerated together with the roster
            // results when ToList runs below.
            var validationResults = GameValidationService.ValidateUserClubRoster()
                .Concat(GameValidationService.ValidateUserClubFormations());

            // The opponent is whichever side is not the user's club. clubIsAt reads "home" when
            // the user's club is the home side, otherwise "away".
            var club = userClubMatch.HomeClub.IsUserClub ? userClubMatch.AwayClub : userClubMatch.HomeClub;
            var clubIsAt = userClubMatch.HomeClub.IsUserClub
                ? GameLanguageService.Get("home")
                : GameLanguageService.Get("away");
            var clubStatisticsFinalStandingList = GameClubStatisticsService.OrderStatistics(
                GameDatabaseService.GetClubStatisticsList(club.League,
                    GameDatabaseService.Constants.CurrentSeasonYear));
            // FindIndex is zero-based, so 1 is added to get the table position. Example: an
            // opponent at index 2 shows "(3.)". A club missing from the list gives -1 + 1 = 0.
            var clubStatisticsPosition = clubStatisticsFinalStandingList.FindIndex(x => x.Club.Id == club.Id) + 1;

            // Any roster or formation problem switches the button to error colours. The opponent
            // text and home/away description stay the same as in the normal case.
            if (validationResults.ToList().Any())
                return new ButtonModel
                {
                    DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-validation_error-background"),
                    LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-validation_error-background-hover"),
                    Text = $"{club.CurrentName} ({clubStatisticsPosition}.)",
                    Description = clubIsAt ?? ""
                };

            return new ButtonModel
            {
                DarkBrush = ColorTheme.GetBrush("brush-toolbar_big_button-go_to_match-background"),
                LightBrush = ColorTheme.GetBrush("brush-toolbar_big_button-go_to_match-background-hover"),
                Text = $"{club.CurrentName} ({clubStatisticsPosition}.)",
                Description = clubIsAt ?? ""
            };
        }

        #endregion



        #region Button Actions

        /// <summary>
        /// Every toolbar button below only navigates or toggles state. None of them rebuilds the
        /// toolbar itself.
        /// </summary>
        public void BackButtonClickAction()
        {
            GameScreenService.MoveToPreviousScreen();
        }

        public void LoadGameButtonClickAction()
        {
            // Load and Save open the same screen. The mode enum's name is passed as a string
            // parameter.
            GameScreenService.MoveToScreen(EGameScreen.MainSaveLoad, $"{EMainSaveLoadScreenMode.Load}");
        }

        public void SaveGameButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.MainSaveLoad, $"{EMainSaveLoadScreenMode.Save}");
        }

        public void OptionsButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.MainOptions);
        }

        public void MenuButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Main);
        }

        public void ExitButtonClickAction()
        {
            // A new instance is assigned rather than mutating the existing one, so the
            // ToolbarExitGameModel setter runs.
            ToolbarExitGameModel = new ToolbarExitGameModel(Visibility.Visible);
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it. When a full match is started,
        /// BigButtonModel is rebuilt only after FullMatch completes.
        /// </summary>
        public async void BigButtonClickAction()
        {
            // Draft routing applies only to an NHL user club on draft day outside automatic mode,
            // and only when draft picks exist. With no picks, control falls through to the normal
            // flow. Because of the else-if, the last-day check is skipped whenever this first
            // condition is true.
            if (GameDatabaseService.User.Club.League.IsNHL && GameDatabaseService.Constants.IsDraftDay && !GameSettingsService.AutomaticMode)
            {
                var draftPickList = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear).ToList();

                if (draftPickList.Any())
                {
                    GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Draft}");
                    return;
                }
            }

            else if (GameDatabaseService.Constants.IsSeasonLastDay && !GameSettingsService.AutomaticMode)
            {
                // On the season's last day outside automatic mode, the click always leads to the
                // club change screen and the big button is not rebuilt.
                GameScreenService.MoveToScreen(EGameScreen.ChangeClub);
                return;
            }

            var match = GameDatabaseService.GetUserClubMatchForCurrentDate();
            // With no match today, match is null and isMatchPlayed is false.
            var isMatchPlayed = match?.WasPlayed ?? false;
            var isServiceRunning = GameClubMatchService.IsServiceRunning;

            #region In Game

            if (IsInMatchScreen)
            {
                // A played match gets its post-match processing before the screen moves to the
                // match-flow overflow.
                if (isMatchPlayed)
                {
                    // Handling updates of the stat of the players and lines
                    GameClubMatchService.AfterClubMatch(match);

                    GameScreenService.MoveToScreen(EGameScreen.Overflow, $"{EOverflowScreenMode.MatchFlow}");
                }
                else if (isServiceRunning)
                {
                    // Cancellation is requested only once. Later clicks while the service winds
                    // down do nothing here.
                    if (!GameClubMatchService.ServiceCancellation.IsCancellationRequested)
                        GameClubMatchService.ServiceCancellation.Cancel();
                }
                else
                {
                    // IsServiceRunning is read again here instead of reusing the earlier snapshot,
                    // so a service started in between is not launched twice from this branch.
                    if (!GameClubMatchService.IsServiceRunning)
                        await GameClubMatchService.FullMatch(match, MatchScoreProgressAction, MatchTextProgressAction);
                }
            }

            #endregion
            #region Out of a Game

            else
            {
                // Uses the same conditions as the continue style in GetBigButtonModel, so the
                // button label and its action agree.
                if (match == null || match.WasPlayed || GameSettingsService.AutomaticMode)
                {
                    GameScreenService.MoveToScreen(EGameScreen.Overflow, $"{EOverflowScreenMode.FullFlow}");
                }

                else
                {
                    var validationResults = GameValidationService.ValidateUserClubRoster()
                        .Concat(GameValidationService.ValidateUserClubFormations());

                    var isUserClubMatchInProgress = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();

                    // Tactics opens when validation fails, or when the match is not yet in
                    // progress and Tactics is not the current screen. Example: a valid roster
                    // clicked from another screen goes to Tactics first, and a second click on
                    // Tactics opens the match.
                    if (validationResults.ToList().Any() || (!isUserClubMatchInProgress && !GameScreenService.IsInScreen(EGameScreen.Tactics)))
                    {
                        GameScreenService.MoveToScreen(EGameScreen.Tactics);
                    }
                    else
                    {
                        // The match screen receives the match id as its parameter.
                        GameScreenService.MoveToScreen(EGameScreen.Match, match.Id);
                    }
                }
            }

            #endregion

            // Rebuilds the big button from the new state. Example: after a stop click sets
            // cancellation, a service that is still running makes the rebuilt button show "wait".
            BigButtonModel = GetBigButtonModel();
        }

        #endregion

    }
}
