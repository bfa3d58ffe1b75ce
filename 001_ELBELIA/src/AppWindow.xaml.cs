/*
 * Builds the main window and handles keyboard shortcuts for debug options. Construction sets the
 * binding culture and the title, then gives the screen service the dispatcher and the panel that
 * hosts screens. It sets up the match service with a sound service, shows the main screen and
 * applies borderless full-screen styling when that is configured. Shortcuts need F12 held. Every
 * toggle calls MoveToActualScreen so the current screen is rebuilt with the new flag.
 */
using RT.Shared;

using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

using ELBELIA.Services;
using ELBELIA.Services.Screen;

using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Sound;
using ELBELIA.RT.Database;

namespace ELBELIA
{
    public partial class AppWindow : Window
    {
        public AppWindow()
        {
            InitializeComponent();
            InitializeWindow();
        }

        private void InitializeWindow()
        {
            // The Language property sets the culture WPF bindings use to format numbers and dates,
            // here Slovak.
            Language = XmlLanguage.GetLanguage("sk-SK");

            // Set window title
            this.Title = GameSettingsService.Debug
                ? $"Test Application"
                : GameLanguageService.Get("game_title").Replace("|", " ");

            // Initialize game screen service
            GameScreenService.Initialize(Dispatcher, ScreenPanel);

            // Initialize match service
            GameClubMatchService.Initialize(new GameSoundService());

            // Move to main screen
            GameScreenService.MoveToScreen(EGameScreen.Main);

            // Apply window properties
            if (GameSettingsService.FullScreen)
            {
                // The style, resize mode and state are set together to get a maximized window
                // without a title bar or resizable border.
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
                WindowState = WindowState.Maximized;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Enable / Disable debug mode
            if (Keyboard.IsKeyDown(Key.F12) && Keyboard.IsKeyDown(Key.D))
            {
                GameSettingsService.Debug = !GameSettingsService.Debug;
                GameScreenService.MoveToActualScreen();
            }

            // The shortcuts below are available only while debug mode is on.
            if (!GameSettingsService.Debug) return;

            // Enable / Disable automatic mode
            if (Keyboard.IsKeyDown(Key.F12) && e.Key == Key.A)
            {
                GameSettingsService.AutomaticMode = !GameSettingsService.AutomaticMode;
                GameScreenService.MoveToActualScreen();
            }
            // Enable /Disable Parallelism mode
            if (Keyboard.IsKeyDown(Key.F12) && e.Key == Key.P)
            {
                GameSettingsService.Parallelism = !GameSettingsService.Parallelism;
                GameScreenService.MoveToActualScreen();
            }
            // Enable /Disable Caching mode
            if (Keyboard.IsKeyDown(Key.F12) && e.Key == Key.C)
            {
                GameSettingsService.Caching = !GameSettingsService.Caching;
                GameScreenService.MoveToActualScreen();
            }
            // Throw exception
            if (Keyboard.IsKeyDown(Key.F12) && e.Key == Key.E)
            {
                // This throws on purpose from the UI event handler to exercise the application's
                // dispatcher error handling.
                throw new System.Exception("Object reference not set to an instance of an object");
            }
        }
    }
}
