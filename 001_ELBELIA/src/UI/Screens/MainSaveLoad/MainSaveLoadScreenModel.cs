/*
 * Backs the main save/load screen. The constructor stores the mode and builds the child models
 * once, handing the mode and the database's file list to the saves list model. The mode decides
 * whether the top-level save button shows. The click handlers either write the current database
 * into the Saves folder and go back, just go back, or open an external address.
 */
using System;
using System.IO;
using System.Windows;

using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;

using ELBELIA.Common;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
    public class MainSaveLoadScreenModel : BaseModel
    {
        private EMainSaveLoadScreenMode                     _screenMode;
        private MainSaveLoadScreen_SavesControlModel        _savesControlModel;
        
        public  ButtonModel                                 _saveButtonModel;
        public  ButtonModel                                 _closeButtonModel;

        public  EMainSaveLoadScreenMode ScreenMode
        {
            get => _screenMode;
            set => SetField(ref _screenMode, value);
        }

        public  MainSaveLoadScreen_SavesControlModel        SavesControlModel
        {
            get => _savesControlModel;
            set => SetField(ref _savesControlModel, value);
        }

        public  ButtonModel                        SaveButtonModel
        {
            get => _saveButtonModel;
            set => SetField(ref _saveButtonModel, value);
        }

        public  ButtonModel                        CloseButtonModel
        {
            get => _closeButtonModel;
            set => SetField(ref _closeButtonModel, value);
        }

        /// <summary>
        /// ScreenMode is assigned before InitializeModel because the save button's visibility and
        /// the child list model both read it.
        /// </summary>
        public MainSaveLoadScreenModel(EMainSaveLoadScreenMode screenMode)
        {
            ScreenMode = screenMode;
            InitializeModel();
        }

        public void InitializeModel()
        {
            // Lock and unlock bracket the body, so a call made while another is still running
            // returns at once instead of building the child models twice.
            if (IsInitializationLocked)
                return;

            LockInitialization();
            
            var gameInformation = GameLanguageService.Get("game_company").Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            Language = new
            {
                GameCompanyLink = "https://www.studio.example",
                GameVersion = $"{GameSettingsService.GameVersion}{(GameSettingsService.Debug ? " (DEBUG)" : "")}",
                GameFileNotFound = GameLanguageService.Get("no_saves")
            };

            // The file list is read once here and handed to the list model, which builds one item
            // per file.
            var savesList = GameDatabaseService.GetDatabaseFileList();
            
            SavesControlModel       = new MainSaveLoadScreen_SavesControlModel(ScreenMode, savesList);

            // The save button is visible only in Save mode and collapsed otherwise, while the
            // close button sets no visibility and so shows in both modes.
            SaveButtonModel         = new ButtonModel
            {
                Text                = GameLanguageService.Get("save"),
                DarkBrush           = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush          = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                Visibility          = (ScreenMode == EMainSaveLoadScreenMode.Save ? Visibility.Visible : Visibility.Collapsed)
            };

            CloseButtonModel        = new ButtonModel
            {
                Text                = GameLanguageService.Get("close"),
                DarkBrush           = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush          = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };

            UnlockInitialization();
        }

        public void SaveButtonClickAction()
        {
            // The target is a relative Saves path, resolved against the process's working
            // directory; after writing, the screen service returns to the previous screen.
            GameDatabaseService.SaveDatabaseToFile(Path.Combine("Saves", GameDatabaseService.GetDefaultFileName(false)));
            GameScreenService.MoveToPreviousScreen();
        }

        public void CloseButtonClickAction()
        {
            GameScreenService.MoveToPreviousScreen();
        }

        public void CompanyLinkClickAction()
        {
            // UseShellExecute is set so the address is passed to the system's default handler
            // instead of being started as an executable.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.product.example/") { UseShellExecute = true });
        }
    }
}
