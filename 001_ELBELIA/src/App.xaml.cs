/*
 * Sets up error handling and process-wide state for the WPF application. Exceptions that reach the
 * AppDomain are shown in a message box. Exceptions raised on the UI dispatcher are routed to the
 * game's error screen and marked handled, so the window stays open. Startup makes sure the Saves
 * folder exists and loads settings before anything reads the Debug flag. It then loads languages,
 * resets graphics and lifts the tooltip display limit.
 */
using RT.Shared;

using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using ELBELIA.Services.Screen;

using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using ELBELIA.RT.Graphics;

namespace ELBELIA
{
    public partial class App : Application
    {
        public App()
        {
            // This fires only for exceptions that no other handler caught, and it can only report
            // them: the message and stack trace go into a blocking dialog.
            AppDomain.CurrentDomain.UnhandledException +=
                (s, a) =>
                {
                    var e = (Exception)a.ExceptionObject;
                    MessageBox.Show(e.Message + Environment.NewLine + e.StackTrace, "Application Error", MessageBoxButton.OK, MessageBoxImage.Error);
                };
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Create folder for save games
            if (!Directory.Exists("Saves"))
            {
                // The relative path resolves against the current working directory, not
                // necessarily the executable's folder.
                Directory.CreateDirectory("Saves");
            }

            // Load game settings
            GameSettingsService.Load();

            // Load game languages
            GameLanguageService.LoadLanguages();

            // Clean up name generator
            if (GameSettingsService.Debug && Debugger.IsAttached)
            {
                // This runs only when debug mode is on in the loaded settings and a debugger is
                // attached, so normal play never triggers it.
                GameNameGeneratorService.Cleanup();
            }

            // Reset game graphics
            GameGraphicsService.Reset();

            // Do not limit tooltip visible duration
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(int.MaxValue));
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var ex = e.Exception;
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Error, ex.Message, ex.StackTrace);
            // Marking the exception handled stops WPF from ending the process, so the user stays
            // on the error screen.
            e.Handled = true;
        }
    }
}
