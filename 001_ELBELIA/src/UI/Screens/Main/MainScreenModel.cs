/*
 * Backs the main menu. On construction it builds localized title, version and link texts and five
 * button models from the language and settings services, then sets whether a new-version label is
 * shown. The click handlers switch screens through GameScreenService, reset game state before a
 * new game, shut the application down, or open web pages through the shell. Initialization runs
 * between LockInitialization and UnlockInitialization, so a call made while the lock is held
 * returns without rebuilding anything.
 */
using System;
using System.Diagnostics;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using RT.Shared;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using ELBELIA.RT;

namespace ELBELIA.UI
{
	public class MainScreenModel : BaseModel
	{
		private ButtonModel _newGameButtonModel;
		private ButtonModel _loadGameButtonModel;
		private ButtonModel _settingsButtonModel;
		private ButtonModel _backToGameButtonModel;
		private ButtonModel _exitGameButtonModel;
		private Visibility _newVersionAvailableVisibility;
		private string _newVersionText;

		public ButtonModel NewGameButtonModel { get => _newGameButtonModel; set => SetField(ref _newGameButtonModel, value); }
		public ButtonModel LoadGameButtonModel { get => _loadGameButtonModel; set => SetField(ref _loadGameButtonModel, value); }
		public ButtonModel SettingsButtonModel { get => _settingsButtonModel; set => SetField(ref _settingsButtonModel, value); }
		public ButtonModel BackToGameButtonModel { get => _backToGameButtonModel; set => SetField(ref _backToGameButtonModel, value); }
		public ButtonModel ExitGameButtonModel { get => _exitGameButtonModel; set => SetField(ref _exitGameButtonModel, value); }
		public Visibility NewVersionAvailableVisibility { get => _newVersionAvailableVisibility; set => SetField(ref _newVersionAvailableVisibility, value); }
		public string NewVersionText { get => _newVersionText; set => SetField(ref _newVersionText, value); }

		public MainScreenModel()
		{
			InitializeModel();
		}

		public void InitializeModel()
		{
			// A call that arrives while the lock is held exits at once; the lock is released only
			// at the end of this method, so each pass builds the models once.
			if (IsInitializationLocked) return;
			LockInitialization();

			//Language
			string[] gameTitleLanguageSegments = GameLanguageService.Get("game_title").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			string[] gameCompanyLanguageSegments = GameLanguageService.Get("game_company").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			// Display strings are grouped into an anonymous object; the version text gets "
			// (DEBUG)" appended when the debug setting is on.
			Language = new
			{
				GameTitle1 = gameTitleLanguageSegments[0],
				GameTitle2 = gameTitleLanguageSegments.Length > 1 ? gameTitleLanguageSegments[1] : "",
				CompanyName = "https://www.studio.example",
				NewVersionAvailableText = GameLanguageService.Get("new_version_available"),
				GameVersionText = GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""),
			};

			//Buttons
			NewGameButtonModel = new ButtonModel
			{
				Icon = new Uri("/Resources/Graphics/Icons/White/New_128x128.png", UriKind.RelativeOrAbsolute),
				Text = GameLanguageService.Get("new_game"),
				Description = GameLanguageService.Get("new_game-description"),
			};
			LoadGameButtonModel = new ButtonModel
			{
				Icon = new Uri("/Resources/Graphics/Icons/White/Load_128x128.png", UriKind.RelativeOrAbsolute),
				Text = GameLanguageService.Get("load_game"),
				Description = GameLanguageService.Get("load_game-description"),
			};
			SettingsButtonModel = new ButtonModel
			{
				Icon = new Uri("/Resources/Graphics/Icons/White/Gears_128x128.png", UriKind.RelativeOrAbsolute),
				Text = GameLanguageService.Get("settings"),
				Description = GameLanguageService.Get("settings-description"),
			};
			// The back-to-game button's visibility is converted from whether the screen service
			// reports a previous screen to return to.
			BackToGameButtonModel = new ButtonModel
			{
				Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
				Text = GameLanguageService.Get("back_to_game"),
				Description = GameLanguageService.Get("back_to_game-description"),
				Visibility = GameScreenService.CanMoveToPreviousScreen().ToVisibility(),
			};
			ExitGameButtonModel = new ButtonModel
			{
				Icon = new Uri("/Resources/Graphics/Icons/White/Exit_128x128.png", UriKind.RelativeOrAbsolute),
				Text = GameLanguageService.Get("exit"),
				Description = GameLanguageService.Get("exit-description"),
			};

			//New version label
			var newVersion = GetNewVersion();

			// The label's visibility follows whether GetNewVersion returned a version, and its
			// text is formatted from that same value.
			NewVersionAvailableVisibility = (newVersion != null).ToVisibility();
			NewVersionText = newVersion.ToFormattedVersion();

			UnlockInitialization();
		}

		public void NewGameButtonClickAction()
		{
			// The database is reset and the club match service is flagged as not running before
			// the screen switch, so the new-game screen opens only after the current game's state
			// is cleared.
			GameDatabaseService.Reset();
			GameClubMatchService.IsServiceRunning = false;
			GameScreenService.MoveToScreen(EGameScreen.MainNewGame);
		}

		public void LoadGameButtonClickAction()
		{
			// The mode is passed as the enum member's name, here the text "Load", for the
			// save/load screen to read.
			GameScreenService.MoveToScreen(EGameScreen.MainSaveLoad, $"{EMainSaveLoadScreenMode.Load}");
		}

		public void OptionsButtonClickAction()
		{
			GameScreenService.MoveToScreen(EGameScreen.MainOptions);
		}

		public void BackToGameButtonClickAction()
		{
			GameScreenService.MoveToPreviousScreen();
		}

		public void ExitGameButtonClickAction()
		{
			// Ends the WPF application through its current instance.
			Application.Current.Shutdown();
		}

		public void NewVersionLinkClickAction()
		{
			// UseShellExecute is set so the address goes to the operating system's default handler
			// instead of being started as an executable.
			Process.Start(new ProcessStartInfo("http://www.game.example/") { UseShellExecute = true });
		}

		private Version GetNewVersion()
		{
			return null;
		}

		public void CompanyLinkClickAction()
		{
			Process.Start(new ProcessStartInfo("https://www.studio.example") { UseShellExecute = true });
		}
	}
}
