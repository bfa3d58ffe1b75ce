using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Language;
using ELBELIA.RT.Services.Sound;
using ELBELIA.Services;
using Newtonsoft.Json;

namespace HM.Tests
{
    // Starts a game on the shipped Data.game the way the app does: App.Application_Startup (folders, settings, strings
    // from the HM assembly), then the New Game screens (MainScreen -> MainNewGame -> MainSelectClub/random -> MainSelectUser -> MainLoading).
    public static class NewGame
    {
        /// <summary>
        /// Loaded by name so the app's embedded language file can be read, since a resource lookup
        /// from here would search the tests' assembly.
        /// </summary>
        private static readonly Assembly App = Assembly.Load("HM");

        public static void Start(Func<GameClub> pickClub = null)
        {
            // Relative paths such as the saves folder and Data.game resolve against the working
            // directory, which under a test runner need not be the output folder.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Directory.CreateDirectory(GameDatabaseService.DEFAULT_SAVES_PATH);
            GameSettingsService.Caching = true;
            // The user's part is left to the tests; RunUntil turns this on only for its own loop.
            GameSettingsService.AutomaticMode = false;
            GameSettingsService.Load();
            LoadLanguages();

            // MainScreenModel.NewGameButtonClickAction
            GameDatabaseService.Reset();
            GameClubMatchService.IsServiceRunning = false;

            // MainNewGameScreenModel: a chosen club (MainSelectClubScreenModel) or a random one
            if (pickClub != null)
            {
                GameUserService.SetUserClub(pickClub(), false);
            }
            else
            {
                GameUserService.SetUserClubAsRandomClub();
            }

            // MainSelectUserScreenModel.ContinueButtonClickAction
            GameDatabaseService.User.Name = "Ivan";
            GameDatabaseService.User.Surname = "Hlinka";
            // Taken from the club, so it has to come after the club is set above.
            GameDatabaseService.User.Nation = GameDatabaseService.User.Club.Nation;

            // MainLoadingScreenModel
            GameFlowService.GenerateNewSeason().GetAwaiter().GetResult();
        }

        // GameFlowService.ExecuteDays without the screens: after the day, the next day, before it; true where it would stop.
        public static bool NextDay()
        {
            // AfterDay runs on the old date and BeforeDay on the new one, so the date moves
            // between them.
            var stop = GameFlowService.AfterDay();
            GameDatabaseService.Constants.CurrentDate = GameDatabaseService.Constants.CurrentDate.AddDays(1);
            // A single | rather than ||, so BeforeDay still runs when AfterDay has already asked
            // to stop.
            return GameFlowService.BeforeDay() | stop;
        }

        // GameFlowService.ExecuteDays until the given day has begun; in automatic mode the engine plays the user's part too.
        public static void RunUntil(DateTime date, bool automatic = false)
        {
            GameSettingsService.AutomaticMode = automatic;
            try
            {
                // A date already reached runs no day. The stop flag is ignored, so days the app
                // would pause on are run through.
                while (GameDatabaseService.Constants.CurrentDate < date)
                {
                    NextDay();
                }
            }
            finally
            {
                // Restored even if a day throws, because the setting is static and later tests
                // would otherwise inherit automatic mode.
                GameSettingsService.AutomaticMode = false;
            }
        }

        public static GameClubMatch RunToUserMatch()
        {
            // Capped at a year so a season without a user match fails rather than looping forever.
            // A match on the start day is never returned, because the day advances before the
            // check.
            for (var day = 0; day < 365; day++)
            {
                NextDay();
                var match = GameDatabaseService.GetUserClubMatchForCurrentDate();
                if (match != null && !match.WasPlayed)
                {
                    return match;
                }
            }

            throw new InvalidOperationException("No match for the user's club within a year");
        }

        // Stands in for the app's GameSoundService (WPF and NAudio), which AppWindow hands to GameClubMatchService.Initialize.
        public sealed class SilentSound : IGameSoundService
        {
            public void PlayErrorSound() { }
            public void PlayMouseClickSound() { }
            public void PlayMatchSound() { }
            public void StopMatchSound() { }
            public void PlayGoalSound() { }
        }

        // GameLanguageService.LoadLanguages reads the calling assembly's resource: here the calling assembly is the tests'.
        private static void LoadLanguages()
        {
            // Items is static, so the first load stands for the whole test run. ToDictionary
            // throws on a duplicate Name.
            if (GameLanguageService.Items.Count > 0) return;
            using var stream = App.GetManifestResourceStream("HM.Resources.Language.Language.json");
            using var reader = new StreamReader(stream, Encoding.UTF8);
            GameLanguageService.Items = JsonConvert.DeserializeObject<GameLanguageItem[]>(reader.ReadToEnd()).ToDictionary(x => x.Name);
        }
    }
}
