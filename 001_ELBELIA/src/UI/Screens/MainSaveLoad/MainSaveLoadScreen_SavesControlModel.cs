/*
 * Builds the list on the save/load screen: the list model turns each file in the given list into
 * one item model, tagging it with the screen mode and its position. Each item derives its display
 * name and date from its file and shows Load or Overwrite by mode, plus Delete. Item actions
 * rebuild the path as the Saves folder plus the name and a .save extension, then load, overwrite
 * or delete that file and navigate away. Both models use the same initialization lock, and their
 * constructors set mode and data before calling InitializeModel.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;

using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;

using ELBELIA.Common;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
    public class MainSaveLoadScreen_SavesControlModel : BaseModel
    {
        private EMainSaveLoadScreenMode     _screenMode;
        private List<FileInfo> _savesList;
        private SmartCollection<MainSaveLoadScreen_SavesControl_ItemControlModel> _itemControlModelCollection;

        public EMainSaveLoadScreenMode ScreenMode
        {
            get => _screenMode;
            set => SetField(ref _screenMode, value);
        }

        public List<FileInfo> SavesList
        {
            get => _savesList;
            set => SetField(ref _savesList, value);
        }

        public SmartCollection<MainSaveLoadScreen_SavesControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        /// <summary>
        /// Mode and list are stored before InitializeModel runs, since the title, the empty-list
        /// message and every item depend on them.
        /// </summary>
        public MainSaveLoadScreen_SavesControlModel(EMainSaveLoadScreenMode screenMode, List<FileInfo> savesList)
        {
            ScreenMode = screenMode;
            SavesList = savesList;

            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;

            LockInitialization();

            // The title uses load_game only in Load mode; any other mode, Save included, gets
            // save_game.
            Language = new
            {
                ScreenTitle             = ScreenMode == EMainSaveLoadScreenMode.Load ? GameLanguageService.Get("load_game") : GameLanguageService.Get("save_game"),
                FileNotFound            = GameLanguageService.Get("no_saves")
            };

            // The alternative controls carrying the no-saves text show only when the list has no
            // files and are collapsed otherwise.
            AlternativeControlsVisibility = (SavesList.Count == 0 ? Visibility.Visible : Visibility.Collapsed);

            var items = new List<MainSaveLoadScreen_SavesControl_ItemControlModel>();

            // Each item gets its zero-based position in SavesList; with three files the items
            // carry indices 0, 1 and 2 in the list's order.
            for (int i = 0; i < (SavesList?.Count ?? 0); i++)
            {
                items.Add(new MainSaveLoadScreen_SavesControl_ItemControlModel(ScreenMode, i, SavesList[i]));
            }

            // Items are gathered in a plain list first and then added to a fresh collection in a
            // single AddRange call rather than one Add per item.
            ItemControlModelCollection = new SmartCollection<MainSaveLoadScreen_SavesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(items);

            UnlockInitialization();
        }
    }

    public class MainSaveLoadScreen_SavesControl_ItemControlModel : BaseModel
    {
        private EMainSaveLoadScreenMode     _screenMode;
        private FileInfo                    _fileInfo;
        private int                         _index;
        private string                      _fileName,
                                            _date;
        private Visibility                  _notCompatibleVisibility;

        private ButtonModel                 _loadButtonModel,
                                            _saveButtonModel,
                                            _deleteButtonModel;

        public EMainSaveLoadScreenMode ScreenMode
        {
            get => _screenMode;
            set => SetField(ref _screenMode, value);
        }

        public int Index
        {
            get => _index;
            set => SetField(ref _index, value);
        }

        public FileInfo FileInfo
        {
            get => _fileInfo;
            set => SetField(ref _fileInfo, value);
        }

        public string FileName
        {
            get => _fileName;
            set => SetField(ref _fileName, value);
        }

        public string Date
        {
            get => _date;
            set => SetField(ref _date, value);
        }

        public Visibility NotCompatibleVisibility
        {
            get => _notCompatibleVisibility;
            set => SetField(ref _notCompatibleVisibility, value);
        }

        public ButtonModel LoadButtonModel
        {
            get => _loadButtonModel;
            set => SetField(ref _loadButtonModel, value);
        }

        public ButtonModel SaveButtonModel
        {
            get => _saveButtonModel;
            set => SetField(ref _saveButtonModel, value);
        }

        public ButtonModel DeleteButtonModel
        {
            get => _deleteButtonModel;
            set => SetField(ref _deleteButtonModel, value);
        }

        /// <summary>
        /// Mode, Index and FileInfo must be set before InitializeModel, which reads FileInfo.Name
        /// and FileInfo.CreationTime.
        /// </summary>
        public MainSaveLoadScreen_SavesControl_ItemControlModel(EMainSaveLoadScreenMode screenMode, int index, FileInfo fileInfo)
        {
            ScreenMode  = screenMode;
            Index       = index;
            FileInfo    = fileInfo;

            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;

            LockInitialization();

            Language = new
            {
                NotCompatibleMessage        = $"({GameLanguageService.Get("save_not_compatible").ToLower()})"
            };

            // The extension is dropped, so career1.save displays as career1; every action below
            // rebuilds the path from this name as Saves/career1.save, which assumes the file sits
            // in Saves with a .save extension.
            FileName                        = Path.GetFileNameWithoutExtension(FileInfo.Name);
            Date                            = FileInfo.CreationTime.ToDateTimeString();
            // Starts hidden; only a failed compatibility check in LoadButtonClickAction makes it
            // visible.
            NotCompatibleVisibility         = Visibility.Collapsed;

            // Load and Overwrite exclude each other by mode: Load mode shows only Load, Save mode
            // only Overwrite, while Delete sets no visibility here and is built the same way in
            // both modes.
            LoadButtonModel                 = new ButtonModel
                                              {
                                                  Text                          = GameLanguageService.Get("load"),
                                                  DarkBrush                     = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                                                  LightBrush                    = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                                                  Visibility                    = ScreenMode == EMainSaveLoadScreenMode.Load ? Visibility.Visible : Visibility.Collapsed
                                              };
            
            SaveButtonModel                 = new ButtonModel
                                              {
                                                  Text                          = GameLanguageService.Get("overwrite"),
                                                  DarkBrush                     = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                                                  LightBrush                    = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                                                  Visibility                    = ScreenMode == EMainSaveLoadScreenMode.Save ? Visibility.Visible : Visibility.Collapsed
                                              };
            
            DeleteButtonModel               = new ButtonModel
                                              {
                                                  Icon                          = new Uri("/Resources/Graphics/Icons/White/Bin_128x128.png", UriKind.RelativeOrAbsolute),
                                                  DarkBrush                     = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                                                  LightBrush                    = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
                                              };

            UnlockInitialization();
        }

        public void LoadButtonClickAction()
        {
            // An incompatible file is never loaded: the item shows its not-compatible note and
            // hides Load, so that button cannot be clicked again on this item.
            if (GameDatabaseService.IsDatabaseFileCompatible(Path.Combine("Saves", FileName + ".save")) == false)
            {
                NotCompatibleVisibility = Visibility.Visible;
                LoadButtonModel.Visibility = Visibility.Collapsed;

                return;
            }

            GameDatabaseService.LoadDatabaseFromFile(Path.Combine("Saves", FileName + ".save"));

            // Once the file is loaded, the match service's running flag is turned off and the
            // screen service is cleared, in that order, before moving to the team screen in the
            // active user-club roster mode.
            GameClubMatchService.IsServiceRunning = false;

            GameScreenService.Clear(false);
            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        public void SaveButtonClickAction()
        {
            // Overwrite is a delete followed by a new save under the database's default file name,
            // which need not equal the deleted file's name; when no file exists at the path, the
            // delete is skipped and only the save happens.
            if (File.Exists(Path.Combine("Saves", FileName + ".save")))
            {
                File.Delete(Path.Combine("Saves", FileName + ".save"));
            }

            GameDatabaseService.SaveDatabaseToFile(Path.Combine("Saves", GameDatabaseService.GetDefaultFileName(false)));

            GameScreenService.MoveToPreviousScreen();
        }

        public void DeleteButtonClickAction()
        {
            // Deletion is skipped when the file is already gone; either way the save/load screen
            // is opened again with the current mode passed as its text argument.
            if (File.Exists(Path.Combine("Saves", FileName + ".save")))
            {
                File.Delete(Path.Combine("Saves", FileName + ".save"));
            }

            GameScreenService.MoveToScreen(EGameScreen.MainSaveLoad, $"{ScreenMode}");
        }
    }
}
