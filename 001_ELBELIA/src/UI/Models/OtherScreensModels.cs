/*
 * View models for the game's error screen, the background simulation screen, the shared button
 * model, the loading screen that generates a new season, and the new-user screen. The user screen
 * writes the name, surname and nation into GameDatabaseService.User and then moves to the
 * MainLoading screen. The loading model generates the season and then opens the team roster. The
 * overflow model runs day or match simulation on a thread-pool task and feeds progress back into
 * bound properties. All navigation goes through GameScreenService. Every screen builds its buttons
 * from ButtonModel with brushes taken from ColorTheme.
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
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    /// <summary>
    /// Shows a list of error messages and offers one button that shuts the application down.
    /// </summary>
    public class ErrorScreenModel : BaseModel
    {
        private List<string> _messages;
        public List<string> Messages { get => _messages; set => SetField(ref _messages, value); }

        private ButtonModel _continueButtonModel;
        public ButtonModel ContinueButtonModel { get => _continueButtonModel; set => SetField(ref _continueButtonModel, value); }

        public ErrorScreenModel(List<string> messages)
        {
            Messages = messages;

            InitializeModel();
        }

        /// <summary>
        /// There is no initialization lock here, so each call reprocesses the second message and
        /// plays the error sound again.
        /// </summary>
        public void InitializeModel()
        {
            // The first message is kept as it is. The second one is reduced to the source
            // locations found in it, one per line.
            if (Messages.Count > 1)
            {
                Regex rx = new Regex(@"([a-zA-Z]+)\.cs\:line\W\d*");
                var sourceCodeLines = rx.Matches(Messages[1]);

                var sb = new StringBuilder();
                foreach (var item in sourceCodeLines)
                {
                    sb.AppendLine("Source Code # " + item.ToString());
                }

                // If nothing matched, this leaves an empty string, and the filter below then drops
                // that entry.
                Messages[1] = sb.ToString().Trim();
            }
            // Drops null, empty and whitespace-only entries. This builds a new list, so later
            // indexes may shift.
            Messages = Messages.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            ContinueButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get($"exit_game"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            GameSoundService.Instance.PlayErrorSound();
        }

        public void ContinueButtonClickAction()
        {
            // The only way out of this screen is to end the whole application.
            App.Current.Shutdown();
        }
    }

    /// <summary>
    /// Drives the screen shown while days or matches are simulated in the background. Progress
    /// reports update the date and progress bar, and the flow can be cancelled through CancelFlow.
    /// </summary>
    public class OverflowScreenModel : BaseModel
    {
        private EOverflowScreenMode _screenMode;
        public EOverflowScreenMode ScreenMode { get => _screenMode; set => SetField(ref _screenMode, value); }

        /// <summary>
        /// Used to reach the UI thread from the background task and the progress callbacks.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;
        public System.Windows.Threading.Dispatcher Dispatcher { get => _dispatcher; set => SetField(ref _dispatcher, value); }

        /// <summary>
        /// Created once in InitializeModel. Its token reaches only the FullFlow day simulation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource { get => _cancellationTokenSource; set => SetField(ref _cancellationTokenSource, value); }

        private GameClub _currentClub;
        public GameClub CurrentClub { get => _currentClub; set => SetField(ref _currentClub, value); }

        /// <summary>
        /// Both brush arrays come from the user's club colours via GetThreeBrushes(50).
        /// </summary>
        private System.Windows.Media.SolidColorBrush[] _lightBrushes;
        public System.Windows.Media.SolidColorBrush[] LightBrushes { get => _lightBrushes; set => SetField(ref _lightBrushes, value); }

        private System.Windows.Media.SolidColorBrush[] _darkBrushes;
        public System.Windows.Media.SolidColorBrush[] DarkBrushes { get => _darkBrushes; set => SetField(ref _darkBrushes, value); }

        private string _currentDate;
        public string CurrentDate { get => _currentDate; set => SetField(ref _currentDate, value); }

        private int _matchesProgressMax;
        public int MatchesProgressMax { get => _matchesProgressMax; set => SetField(ref _matchesProgressMax, value); }

        private int _matchesProgressValue;
        public int MatchesProgressValue { get => _matchesProgressValue; set => SetField(ref _matchesProgressValue, value); }

        private string _matchesTime;
        public string MatchesTime { get => _matchesTime; set => SetField(ref _matchesTime, value); }

        public OverflowScreenModel(System.Windows.Threading.Dispatcher dispatcher, EOverflowScreenMode screenMode)
        {
            Dispatcher = dispatcher;
            ScreenMode = screenMode;

            InitializeModel();
        }

        public void InitializeModel()
        {
            // The lock makes a repeated call return early while initialization is still running.
            if (IsInitializationLocked)
                return;

            LockInitialization();

            CancellationTokenSource = new CancellationTokenSource();

            CurrentClub = GameDatabaseService.User.Club;
            LightBrushes = CurrentClub.ForegroundColorBrush.GetThreeBrushes(50);
            DarkBrushes = CurrentClub.BackgroundColorBrush.GetThreeBrushes(50);

            CurrentDate = GameDatabaseService.Constants.CurrentDate.ToDateString();

            // The bar starts at 0 of 100 until the first progress report replaces both values.
            MatchesProgressValue = 0;
            MatchesProgressMax = 100;

            UnlockInitialization();
        }

        /// <summary>
        /// The Progress objects are created inside Task.Run, where no UI synchronization context is
        /// captured. This callback therefore runs on a thread-pool thread, and the window title is
        /// changed through Dispatcher.Invoke.
        /// </summary>
        public void ReportProgress(OverflowScreenProgress progress)
        {
            CurrentDate = progress.CurrentDate;
            MatchesProgressValue = progress.MatchesProgressValue;
            MatchesProgressMax = progress.MatchesProgressMax;

            if (GameSettingsService.Debug)
            {
                // Only filled in debug mode. For example, a MatchesTime of "00:12" with value 37
                // shows "00:12 (37)". An empty time clears the text.
                MatchesTime = (!string.IsNullOrEmpty(progress.MatchesTime)) ? string.Format("{0} ({1})", progress.MatchesTime, progress.MatchesProgressValue) : "";

                Dispatcher.Invoke(() =>
                {
                    App.Current.MainWindow.Title = string.Format("{0} | {1} ({2})", progress.CurrentDate, progress.MatchesTime, progress.MatchesProgressValue);
                });
            }
        }

        /// <summary>
        /// Starts the chosen flow on a thread-pool task and returns at once. A mode other than the
        /// two handled cases does nothing.
        /// </summary>
        public void StartFlow()
        {
            Task.Run(async () =>
            {
                switch (ScreenMode)
                {
                    case EOverflowScreenMode.FullFlow:
                        try
                        {
                            // When the days finish, the screen returns to the previous one. Any
                            // exception, including one raised by cancellation, is sent to the
                            // Error screen with its message and stack trace.
                            await GameFlowService.ExecuteDays(CancellationTokenSource.Token, new Progress<OverflowScreenProgress>((progress) => ReportProgress(progress)));
                            // Screen navigation touches UI objects, so it is marshalled to the
                            // dispatcher thread.
                            Dispatcher.Invoke(() => GameScreenService.MoveToPreviousScreen());
                        }
                        catch (Exception ex)
                        {
                            Dispatcher.Invoke(() => GameScreenService.MoveToScreen(EGameScreen.Error, ex.Message, ex.StackTrace));
                        }
                        break;
                    case EOverflowScreenMode.MatchFlow:
                        try
                        {
                            // Match simulation receives no cancellation token, so CancelFlow has
                            // no effect in this mode.
                            GameFlowService.ExecuteMatches(new Progress<OverflowScreenProgress>((progress) => ReportProgress(progress)));

                            Dispatcher.Invoke(() => GameScreenService.MoveToScreen(EGameScreen.Messages));
                        }
                        catch (Exception ex)
                        {
                            Dispatcher.Invoke(() => GameScreenService.MoveToScreen(EGameScreen.Error, ex.Message, ex.StackTrace));
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Signals the token held by this model. Once cancelled, that source stays cancelled for
        /// the life of the model.
        /// </summary>
        public void CancelFlow()
        {
            CancellationTokenSource.Cancel();
        }
    }

    /// <summary>
    /// A bindable description of a button: its text, icon, sizes, brushes, cursor and click action.
    /// The constructor sets usable defaults.
    /// </summary>
    public class ButtonModel : BaseModel
    {
        private Uri _icon;
        public Uri Icon { get => _icon; set => SetField(ref _icon, value); }

        private int _iconSize;
        public int IconSize { get => _iconSize; set => SetField(ref _iconSize, value); }

        private string _text;
        public string Text { get => _text; set => SetField(ref _text, value); }

        private double _textSize;
        public double TextSize { get => _textSize; set => SetField(ref _textSize, value); }

        private string _description;
        public string Description { get => _description; set => SetField(ref _description, value); }

        private string _tooltip;
        public string Tooltip { get => _tooltip; set => SetField(ref _tooltip, value); }

        private bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set => SetField(ref _isEnabled, value); }

        private SolidColorBrush _darkBrush;
        public SolidColorBrush DarkBrush { get => _darkBrush; set => SetField(ref _darkBrush, value); }

        private SolidColorBrush _lightBrush;
        public SolidColorBrush LightBrush { get => _lightBrush; set => SetField(ref _lightBrush, value); }

        private System.Windows.Input.Cursor _cursor;
        public System.Windows.Input.Cursor Cursor { get => _cursor; set => SetField(ref _cursor, value); }

        private Visibility _warningVisibility;
        public Visibility WarningVisibility { get => _warningVisibility; set => SetField(ref _warningVisibility, value); }

        private Action _clickAction;
        public Action ClickAction { get => _clickAction; set => SetField(ref _clickAction, value); }

        public ButtonModel()
        {
            // The defaults are a 16 icon size and 14 text size, an enabled and visible button, a
            // hand cursor, and a collapsed warning marker.
            IconSize = 16;
            TextSize = 14;
            IsEnabled = true;
            Visibility = Visibility.Visible;
            Cursor = System.Windows.Input.Cursors.Hand;

            WarningVisibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Shows a percentage while a new season is generated, then clears the screen history and opens
    /// the team roster.
    /// </summary>
    public class MainLoadingScreenModel : BaseModel
    {
        private int _progressMax;
        public int ProgressMax { get => _progressMax; set => SetField(ref _progressMax, value); }

        private int _progressValue;
        public int ProgressValue { get => _progressValue; set => SetField(ref _progressValue, value); }

        private string _progressText;
        public string ProgressText { get => _progressText; set => SetField(ref _progressText, value); }

        public MainLoadingScreenModel()
        {
            InitializeModel();
        }

        /// <summary>
        /// This method is async void and is started from the constructor, so the constructor
        /// returns before the season exists. The initialization lock stays set until the navigation
        /// at the end has run.
        /// </summary>
        private async void InitializeModel()
        {
            if (IsInitializationLocked)
                return;

            LockInitialization();

            var appVersionParts = GameLanguageService.Get($"game_company").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            Language = ("https://www.game-studio.example", GameSettingsService.GameVersion + ((GameSettingsService.Debug) ? " (DEBUG)" : ""));

            ProgressMax = 100;
            ProgressValue = 0;
            ProgressText = "0%";

            // The Progress<int> captures the synchronization context that is current here, so
            // ReportProgress calls are posted back to it.
            await GameFlowService.GenerateNewSeason(new Progress<int>((progress) => ReportProgress(progress)));

            // Navigation happens only after generation completes. The Team screen opens in the
            // RosterUserClubActive mode, passed as its string form.
            GameScreenService.Clear(false);
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");

            UnlockInitialization();
        }

        private void ReportProgress(int progress)
        {
            ProgressValue = progress;
            // The displayed text is the raw value turned into a percentage of ProgressMax by
            // ToPercents.
            ProgressText = $"{progress.ToPercents(ProgressMax)}%";
        }

        public void CompanyLinkClickAction()
        {
            Process.Start(new ProcessStartInfo("http://game-studio.example/") { UseShellExecute = true });
        }
    }

    /// <summary>
    /// Collects the player's name, surname and nation. Continue stays disabled until both names are
    /// filled.
    /// </summary>
    public class MainSelectUserScreenModel : BaseModel
    {
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                // Every edit re-evaluates whether Continue may be pressed.
                SetField(ref _name, value);
                RefreshModel();
            }
        }

        private string _surname;
        public string Surname
        {
            get => _surname;
            set
            {
                SetField(ref _surname, value);
                RefreshModel();
            }
        }

        private SmartCollection<GameNation> _nationCollection;
        public SmartCollection<GameNation> NationCollection { get => _nationCollection; set => SetField(ref _nationCollection, value); }

        private GameNation _selectedNation;
        public GameNation SelectedNation { get => _selectedNation; set => SetField(ref _selectedNation, value); }

        private ButtonModel _backButtonModel;
        public ButtonModel BackButtonModel { get => _backButtonModel; set => SetField(ref _backButtonModel, value); }

        private ButtonModel _continueButtonModel;
        public ButtonModel ContinueButtonModel { get => _continueButtonModel; set => SetField(ref _continueButtonModel, value); }

        public MainSelectUserScreenModel()
        {
            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;

            LockInitialization();

            // The split result is not read anywhere below.
            var appVersionParts = GameLanguageService.Get($"game_company").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            Language = (GameLanguageService.Get($"name") + ":",
                        GameLanguageService.Get($"surname") + ":",
                        GameLanguageService.Get($"age") + ":",
                        GameLanguageService.Get($"nation") + ":",
                        "https://www.game-studio.example", GameSettingsService.GameVersion + ((GameSettingsService.Debug) ? " (DEBUG)" : ""));

            // The selectable nations are the Standart list sorted by CurrentName.
            var defaultNationList = GameDatabaseService.GetNationList(EGameNation.Standart).OrderBy(x => x.CurrentName).ToList();
            NationCollection = new SmartCollection<GameNation>();
            NationCollection.AddRange(defaultNationList);

            // The default nation follows the game language, and any language not listed falls back
            // to USA. The lookup searches the full nation list from GetNationList() and yields
            // null if no code matches.
            switch (GameSettingsService.Language)
            {
                case ELBELIA.RT.Services.Language.EGameLanguage.SVK:
                    SelectedNation = GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "SVK");
                    break;
                case ELBELIA.RT.Services.Language.EGameLanguage.CZE:
                    SelectedNation = GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "CZE");
                    break;
                case ELBELIA.RT.Services.Language.EGameLanguage.USA:
                    SelectedNation = GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "USA");
                    break;
                default:
                    SelectedNation = GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "USA");
                    break;
            }

            // In debug mode, a generated Slovak name and surname are filled in. These setters run
            // RefreshModel before the buttons exist, which is why RefreshModel checks
            // ContinueButtonModel for null.
            if (GameSettingsService.Debug)
            {
                Name = GameNameGeneratorService.GenerateName("SVK");
                Surname = GameNameGeneratorService.GenerateSurname("SVK");
            }

            BackButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get($"back"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };

            ContinueButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get($"continue"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            // Runs once more now that ContinueButtonModel exists, so its enabled state matches the
            // current names.
            RefreshModel();

            UnlockInitialization();
        }

        public void RefreshModel()
        {
            if (IsRefreshLocked)
                return;

            LockRefresh();

            // The check uses IsNullOrEmpty, so a name made only of spaces still enables Continue.
            if (ContinueButtonModel != null)
                ContinueButtonModel.IsEnabled = !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Surname);

            UnlockRefresh();
        }

        public void BackButtonClickAction()
        {
            GameScreenService.MoveToPreviousScreen();
        }

        public void ContinueButtonClickAction()
        {
            // The choices are stored on the shared user object before the MainLoading screen is
            // opened.
            GameDatabaseService.User.Name = Name;
            GameDatabaseService.User.Surname = Surname;
            GameDatabaseService.User.Nation = SelectedNation;

            GameScreenService.MoveToScreen(EGameScreen.MainLoading);
        }

        public void CompanyLinkClickAction()
        {
            Process.Start(new ProcessStartInfo("http://game-studio.example/") { UseShellExecute = true });
        }
    }
}
