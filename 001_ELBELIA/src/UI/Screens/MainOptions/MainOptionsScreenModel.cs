/*
 * Backs the options screen. It turns the current GameSettingsService values into localized option
 * lists and preselected integer values for the view. The view edits only the Selected* integers.
 * Save writes them back to GameSettingsService, switches the main window between fullscreen and
 * windowed mode, persists the settings and returns to the previous screen. Close returns without
 * touching the settings, so unsaved choices are dropped.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Language;
using ELBELIA.RT.Services.Settings;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    public class MainOptionsScreenModel : BaseModel
    {
        /// <summary>
        /// Each option group pairs an object holding a label and its item list with an int. The int
        /// holds the Value of the chosen item, which for enum-backed groups is the enum's integer
        /// value.
        /// </summary>
        private object _languageOptions;
        private int _selectedLanguageOption;

        private object _currencyOptions;
        private int _selectedCurrencyOption;

        private object _fullScreenOptions;
        private int _selectedFullScreenOption;

        private object _soundOptions;
        private int _selectedSoundOption;

        private object _matchTypeOptions;
        private int _selectedMatchTypeOption;

        private object _matchMessagesSpeedOptions;
        private int _selectedMatchMessagesSpeedOption;

        public ButtonModel _saveButtonModel;
        public ButtonModel _closeButtonModel;

        #region [ -- PROPERTIES -- ]

        public object LanguageOptions { get => _languageOptions; set => this.SetField(ref _languageOptions, value); }
        public int SelectedLanguageOption { get => _selectedLanguageOption; set => this.SetField(ref _selectedLanguageOption, value); }


        public object CurrencyOptions { get => _currencyOptions; set => this.SetField(ref _currencyOptions, value); }
        public int SelectedCurrencyOption { get => _selectedCurrencyOption; set => this.SetField(ref _selectedCurrencyOption, value); }


        public object FullScreenOptions { get => _fullScreenOptions; set => this.SetField(ref _fullScreenOptions, value); }
        public int SelectedFullScreenOption { get => _selectedFullScreenOption; set => this.SetField(ref _selectedFullScreenOption, value); }


        public object SoundOptions { get => _soundOptions; set => this.SetField(ref _soundOptions, value); }
        public int SelectedSoundOption { get => _selectedSoundOption; set => this.SetField(ref _selectedSoundOption, value); }


        public object MatchTypeOptions { get => _matchTypeOptions; set => this.SetField(ref _matchTypeOptions, value); }
        public int SelectedMatchTypeOption { get => _selectedMatchTypeOption; set => this.SetField(ref _selectedMatchTypeOption, value); }


        public object MatchMessagesSpeedOptions { get => _matchMessagesSpeedOptions; set => this.SetField(ref _matchMessagesSpeedOptions, value); }
        public int SelectedMatchMessagesSpeedOption { get => _selectedMatchMessagesSpeedOption; set => this.SetField(ref _selectedMatchMessagesSpeedOption, value); }


        public ButtonModel SaveButtonModel { get => _saveButtonModel; set => this.SetField(ref _saveButtonModel, value); }
        public ButtonModel CloseButtonModel { get => _closeButtonModel; set => this.SetField(ref _closeButtonModel, value); }

        #endregion

        public MainOptionsScreenModel()
        {
            InitializeModel();
        }


        /// <summary>
        /// Guarded by the initialization lock like the other screen models, so a nested call
        /// returns without rebuilding.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            string[] gameCompany = GameLanguageService.Get("game_company").Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            Language = new
            {
                CompanyUrl = "https://www.game-company.example",
                GameVersion = GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""),
            };


            // The language list comes from the settings service, not from a fixed array, so only
            // languages it reports appear.
            EGameLanguage[] availableLanguages = GameSettingsService.GetAvailableLanguages();

            // The items here expose Key (display name) and Value (enum integer). The other groups
            // use anonymous Text/Value items instead. The text key is "language-" plus the
            // lowercased enum name, so a value named CZE looks up "language-cze".
            List<KeyValuePair<string, int>> languages = new List<KeyValuePair<string, int>>();
            foreach (EGameLanguage language in availableLanguages)
                languages.Add(new KeyValuePair<string, int>(GameLanguageService.Get("language-" + language.ToString().ToLower()), (int)language ));

            LanguageOptions = new
            {
                Text = GameLanguageService.Get("language") + ":",
                Options = languages,
            };

            // Preselects the stored language. It matches an item only if the stored value is among
            // those GetAvailableLanguages returned.
            SelectedLanguageOption = (int)GameSettingsService.Language;


            // Each Value is the enum cast to int, so SelectedCurrencyOption can be cast straight
            // back to EGameCurrencySettings in SaveButtonClickAction.
            CurrencyOptions = new
            {
                Text = GameLanguageService.Get("currency") + ":",
                Options = new[]
                {
                    new { Text = GameLanguageService.Get("currency-eur"), Value = (int)EGameCurrencySettings.EUR },
                    new { Text = GameLanguageService.Get("currency-czk"), Value = (int)EGameCurrencySettings.CZK },
                    new { Text = GameLanguageService.Get("currency-usd"), Value = (int)EGameCurrencySettings.USD },
                },
            };

            SelectedCurrencyOption = (int)GameSettingsService.Currency;


            FullScreenOptions = new
            {
                Text = GameLanguageService.Get("fullscreen") + ":",
                Options = new[]
                {
                    new { Text = GameLanguageService.Get("no"), Value = 0 },
                    new { Text = GameLanguageService.Get("yes"), Value = 1 },
                },
            };

            // Boolean settings map to 0/1 items. Any value other than false selects 1 ("yes").
            SelectedFullScreenOption = (GameSettingsService.FullScreen != false) ? 1 : 0;


            SoundOptions = new
            {
                Text = GameLanguageService.Get("sound") + ":",
                Options = new[]
                {
                    new { Text = GameLanguageService.Get("no"), Value = 0 },
                    new { Text = GameLanguageService.Get("yes"), Value = 1 },
                },
            };

            SelectedSoundOption = (GameSettingsService.Sound != false) ? 1 : 0;


            // The match-type and message-speed groups follow the same pattern: each item's Value
            // is its enum value as an int, and the stored setting is cast to int to preselect it.
            MatchTypeOptions = new
            {
                Text = GameLanguageService.Get("match_type") + ":",
                Options = new[]
                {
                    new { Text = GameLanguageService.Get("match_type-instant"), Value = (int)EGameMatchTypeSettings.Instant },
                    new { Text = GameLanguageService.Get("match_type-periods"), Value = (int)EGameMatchTypeSettings.Periods },
                    new { Text = GameLanguageService.Get("match_type-short"), Value = (int)EGameMatchTypeSettings.Short },
                    new { Text = GameLanguageService.Get("match_type-detailed"), Value = (int)EGameMatchTypeSettings.Detailed },
                },
            };

            SelectedMatchTypeOption = (int)GameSettingsService.MatchType;


            MatchMessagesSpeedOptions = new
            {
                Text = GameLanguageService.Get("match_messages_speed") + ":",
                Options = new[]
                {
                    new { Text = GameLanguageService.Get("match_messages_speed-very_slow"), Value = (int)EGameMatchMessagesSpeedSettings.VerySlow },
                    new { Text = GameLanguageService.Get("match_messages_speed-slow"), Value = (int)EGameMatchMessagesSpeedSettings.Slow },
                    new { Text = GameLanguageService.Get("match_messages_speed-normal"), Value = (int)EGameMatchMessagesSpeedSettings.Normal },
                    new { Text = GameLanguageService.Get("match_messages_speed-fast"), Value = (int)EGameMatchMessagesSpeedSettings.Fast },
                    new { Text = GameLanguageService.Get("match_messages_speed-very_fast"), Value = (int)EGameMatchMessagesSpeedSettings.VeryFast },
                },
            };

            SelectedMatchMessagesSpeedOption = (int)GameSettingsService.MatchMessagesSpeed;


            // Primary and secondary actions differ only in text and in the theme brush keys used
            // for normal and hover backgrounds.
            SaveButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("save"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            CloseButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("close"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };


            UnlockInitialization();
        }


        #region [ -- ACTIONS -- ]

        /// <summary>
        /// Writes every Selected* value back to GameSettingsService, then applies the window mode.
        /// Only after that does it persist with Save and navigate away, so the settings are stored
        /// before the previous screen is shown.
        /// </summary>
        public void SaveButtonClickAction()
        {
            // The ints are cast back to their enums with no lookup, so they must hold values taken
            // from the option lists built in InitializeModel.
            GameSettingsService.Language = (EGameLanguage)SelectedLanguageOption;
            GameSettingsService.Currency = (EGameCurrencySettings)SelectedCurrencyOption;


            // Only the value 1 counts as on. Any other integer turns fullscreen off, and the same
            // holds for Sound below.
            GameSettingsService.FullScreen = (SelectedFullScreenOption == 1);

            // The main window is changed immediately rather than on restart. This uses
            // Application.Current.MainWindow, which has to exist, and WPF requires this on the UI
            // thread.
            Window window = Application.Current.MainWindow;
            window.WindowStyle = GameSettingsService.FullScreen ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            window.ResizeMode = GameSettingsService.FullScreen ? ResizeMode.NoResize : ResizeMode.CanResize;
            // Fullscreen means no border, no resizing and maximized. Leaving fullscreen restores
            // the border and resizing but keeps the current WindowState, so a maximized window
            // stays maximized.
            window.WindowState = GameSettingsService.FullScreen ? WindowState.Maximized : window.WindowState;


            GameSettingsService.Sound = (SelectedSoundOption == 1);


            GameSettingsService.MatchType = (EGameMatchTypeSettings)SelectedMatchTypeOption;


            GameSettingsService.MatchMessagesSpeed = (EGameMatchMessagesSpeedSettings)SelectedMatchMessagesSpeedOption;


            GameSettingsService.Save();


            GameScreenService.MoveToPreviousScreen();
        }


        /// <summary>
        /// Discards the edited selections. GameSettingsService still holds the previous values
        /// because nothing was assigned.
        /// </summary>
        public void CloseButtonClickAction()
        {
            GameScreenService.MoveToPreviousScreen();
        }


        /// <summary>
        /// UseShellExecute lets the shell open the address in the default browser.
        /// </summary>
        public void CompanyLinkClickAction()
        {
            Process.Start(new ProcessStartInfo("http://game-site.example/") { UseShellExecute = true });
        }

        #endregion
    }
}
