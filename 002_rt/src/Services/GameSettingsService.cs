/*
 * Holds the game's global settings and fixed squad and age thresholds as static state shared by
 * the whole process. Load reads Settings.ini as JSON with string values and passes each value
 * through a MapTo* extension that falls back to a default for missing, unparsable or out-of-range
 * input. Save writes the same six settings back, so AutomaticMode, Caching and Parallelism are
 * never persisted. GetAvailableLanguages, and through it MapToLanguage, reads Debug, so Debug must
 * be set before Load for the extra languages to survive loading. Debug also switches WPF
 * data-binding trace output on or off.
 */
using ELBELIA.RT.Services.Language;
using ELBELIA.RT.Services.Settings;
using MoreLinq;
using Newtonsoft.Json;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ELBELIA.RT.Services
{
    public static class GameSettingsService
    {
        public static string GameVersion => Assembly.GetExecutingAssembly().GetName().Version.ToFormattedVersion();

        /// <summary>
        /// No initializer, so it holds the enum's zero value until Load runs; Load assigns it even
        /// when the settings file is missing.
        /// </summary>
        public static EGameLanguage Language { get; set; }
        public static EGameCurrencySettings Currency { get; set; } = EGameCurrencySettings.EUR;
        public static bool FullScreen { get; set; } = true;
        public static bool Sound { get; set; } = true;
        public static EGameMatchTypeSettings MatchType { get; set; } = EGameMatchTypeSettings.Short;
        public static EGameMatchMessagesSpeedSettings MatchMessagesSpeed { get; set; } = EGameMatchMessagesSpeedSettings.Normal;
        public static bool AutomaticMode { get; set; } = false;
        public static bool Caching { get; set; } = true;
        public static bool Parallelism { get; set; } = true;

        /// <summary>
        /// Uses the same switch as Course; any currency other than CZK and USD, including EUR, gets
        /// the euro sign.
        /// </summary>
        public static string CurrencySuffix
        {
            get
            {
                switch (Currency)
                {
                    case EGameCurrencySettings.CZK:
                        return "Kč";
                    case EGameCurrencySettings.USD:
                        return "$";
                    default:
                        return "€";
                }
            }
        }

        /// <summary>
        /// CZK gives 25.601, USD gives 1.11 and every other value gives 1, so a new currency member
        /// without its own case here gets 1 and the euro sign.
        /// </summary>
        public static double Course
        {
            get
            {
                switch (Currency)
                {
                    case EGameCurrencySettings.CZK:
                        return 25.601;
                    case EGameCurrencySettings.USD:
                        return 1.11;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Get-only thresholds fixed for the process, rising in order 20, 23, 30, 33.
        /// </summary>
        public static int VeryYoungAge { get; } = 20;

        public static int YoungAge { get; } = 23;

        public static int OldAge { get; } = 30;

        public static int VeryOldAge { get; } = 33;

        /// <summary>
        /// Per-position limits keep minimum ≤ optimum ≤ maximum: goalies 2/3/4, defenders 8/10/12,
        /// attackers 4/5/6.
        /// </summary>
        public static int MinimumGoalies { get; } = 2;

        public static int OptimumGoalies { get; } = 3;

        public static int MaximumGoalies { get; } = 4;

        public static int MinimumDefenders { get; } = 8;

        public static int OptimumDefenders { get; } = 10;

        public static int MaximumDefenders { get; } = 12;


        public static int MinimumAttackers { get; } = 4;

        public static int OptimumAttackers { get; } = 5;

        public static int MaximumAttackers { get; } = 6;

        /// <summary>
        /// Relative path, so the file is read and written in the process's current working
        /// directory.
        /// </summary>
        private const string SETTINGS_FILE = "Settings.ini";

        /// <summary>
        /// SVK is always element 0, which MapToLanguage and Load use as the fallback; USA and
        /// Testing are offered only while Debug is true.
        /// </summary>
        public static EGameLanguage[] GetAvailableLanguages()
        {
            var languages = new List<EGameLanguage>() { EGameLanguage.SVK, EGameLanguage.CZE };

            if (Debug)
            {
                languages.Add(EGameLanguage.USA);
                languages.Add(EGameLanguage.Testing);
            }

            return languages.ToArray();
        }

        public static EGameLanguage MapToLanguage(this string language)
        {
            EGameLanguage[] availableLanguages = GetAvailableLanguages();

            var parseOk = int.TryParse(language, out int parsedLanguage);

            // Null, empty or non-numeric text such as "abc" becomes the first available language,
            // SVK.
            if (string.IsNullOrEmpty(language) || !parseOk)
            {
                parsedLanguage = (int)availableLanguages[0];
            }

            // Only a number above zero and no greater than the largest enum value is cast, so "0"
            // or "-5" becomes SVK. The Contains check then rejects anything not offered, so a
            // value naming USA while Debug is off still ends as SVK.
            EGameLanguage validLanguage = parsedLanguage > 0 && parsedLanguage <= (int)Enum.GetValues(typeof(EGameLanguage)).Cast<EGameLanguage>().Max() ? (EGameLanguage)parsedLanguage : availableLanguages[0];

            return availableLanguages.Contains(validLanguage) ? validLanguage : availableLanguages[0];
        }

        public static EGameCurrencySettings MapToCurrency(this string currency)
        {
            var parseOk = int.TryParse(currency, out int parsedCurrency);

            // Unreadable text becomes the raw value 1, which then passes the same range check as
            // parsed input.
            if (string.IsNullOrEmpty(currency) || !parseOk)
            {
                parsedCurrency = 1;
            }

            // Out-of-range numbers, such as 0 or one above the largest member, return EUR.
            return parsedCurrency > 0 && parsedCurrency <= (int)Enum.GetValues(typeof(EGameCurrencySettings)).Cast<EGameCurrencySettings>().Max() ? (EGameCurrencySettings)parsedCurrency : EGameCurrencySettings.EUR;
        }

        public static bool MapToFullScreen(this string fullscreen)
        {
            var parseOk = int.TryParse(fullscreen, out int parsedFullscreen);
            // Missing or unparsable text means on; a parsed number is on only when it is exactly
            // 1, so "0" or "2" gives false.
            if (string.IsNullOrEmpty(fullscreen) || !parseOk)
            {
                parsedFullscreen = 1;
            }

            return parsedFullscreen == 1;
        }

        public static bool MapToSound(this string sound)
        {
            var parseOk = int.TryParse(sound, out int parsedSound);
            // Same rule as MapToFullScreen: absent means on, and any parsed number other than 1
            // means off.
            if (string.IsNullOrEmpty(sound) || !parseOk)
            {
                parsedSound = 1;
            }

            return parsedSound == 1;
        }

        public static EGameMatchTypeSettings MapToMatchType(this string matchType)
        {
            var parseOk = int.TryParse(matchType, out int parsedMatchType);

            if (string.IsNullOrEmpty(matchType) || !parseOk)
            {
                // Unreadable text becomes the raw value 4, while a number outside the enum's range
                // returns Detailed.
                parsedMatchType = 4;
            }

            return parsedMatchType > 0 && parsedMatchType <= (int)Enum.GetValues(typeof(EGameMatchTypeSettings)).Cast<EGameMatchTypeSettings>().Max() ? (EGameMatchTypeSettings)parsedMatchType : EGameMatchTypeSettings.Detailed;
        }

        public static EGameMatchMessagesSpeedSettings MapToMatchMessagesSpeed(this string matchMessagesSpeed)
        {
            var parseOk = int.TryParse(matchMessagesSpeed, out int parsedMatchMessagesSpeed);

            if (string.IsNullOrEmpty(matchMessagesSpeed) || !parseOk)
            {
                // Unreadable text becomes the raw value 3; a number outside the range returns
                // Normal.
                parsedMatchMessagesSpeed = 3;
            }

            return parsedMatchMessagesSpeed > 0 && parsedMatchMessagesSpeed <= (int)Enum.GetValues(typeof(EGameMatchMessagesSpeedSettings)).Cast<EGameMatchMessagesSpeedSettings>().Max() ? (EGameMatchMessagesSpeedSettings)parsedMatchMessagesSpeed : EGameMatchMessagesSpeedSettings.Normal;
        }

        public static void Save()
        {
            // Enums are written as integers and booleans as "1"/"0", the forms the MapTo* methods
            // parse back in Load.
            var gameSettings = new { Language = (int)Language, FullScreen = FullScreen ? "1" : "0", Sound = Sound ? "1" : "0", Currency = (int)Currency, MatchType = (int)MatchType, MatchMessagesSpeed = (int)MatchMessagesSpeed };

            var contents = JsonConvert.SerializeObject(gameSettings);
            File.WriteAllText(SETTINGS_FILE, contents);
        }

        public static void Load()
        {
            // Without a file only Language is set, to SVK; every other setting keeps its
            // initializer value.
            if (!File.Exists(SETTINGS_FILE))
            {
                Language = GetAvailableLanguages()[0];

                return;
            }

            // The anonymous instance only gives DeserializeAnonymousType its shape. Every value is
            // read as a string, so Json.NET turns the integers written by Save into text, and
            // absent keys stay null for the MapTo* fallbacks.
            var typeExample = new { Language = "", FullScreen = "", Sound = "", Currency = "", MatchType = "", MatchMessagesSpeed = "" };
            var contents = File.ReadAllText(SETTINGS_FILE);
            var gameSettings = JsonConvert.DeserializeAnonymousType(contents, typeExample);

            Language = gameSettings.Language.MapToLanguage();
            Currency = gameSettings.Currency.MapToCurrency();
            FullScreen = gameSettings.FullScreen.MapToFullScreen();
            Sound = gameSettings.Sound.MapToSound();
            MatchType = gameSettings.MatchType.MapToMatchType();
            MatchMessagesSpeed = gameSettings.MatchMessagesSpeed.MapToMatchMessagesSpeed();
        }

        private static bool _debug;

        public static bool Debug
        {
            get => _debug;
            set
            {
                _debug = value;

                // Refresh reloads trace configuration, and clearing the listeners first keeps
                // repeated toggles from stacking duplicate listeners.
                PresentationTraceSources.Refresh();
                PresentationTraceSources.DataBindingSource.Listeners.Clear();
                if (_debug)
                {
                    PresentationTraceSources.DataBindingSource.Listeners.Add(new ConsoleTraceListener());
                    PresentationTraceSources.DataBindingSource.Listeners.Add(new DebugTraceListener());
                    PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Warning;
                }
                else
                {
                    PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Off;
                }
            }
        }

        /// <summary>
        /// Runs the Debug setter once before first use, so binding tracing starts switched off with
        /// its listeners reset.
        /// </summary>
        static GameSettingsService()
        {
            Debug = false;
        }
    }
}
