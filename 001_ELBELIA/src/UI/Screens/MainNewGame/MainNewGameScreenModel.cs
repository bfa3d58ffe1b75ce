/*
 * Builds the view model for the new-game screen: localized title texts, a version label and three
 * navigation buttons. The constructor fills everything once through InitializeModel. Each click
 * action then sends the player to the next screen through GameScreenService. The random-club path
 * also sets the player's club before it moves on.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System;
using System.Diagnostics;

namespace ELBELIA.UI
{
    public class MainNewGameScreenModel : BaseModel
    {
        private ButtonModel _customClubButtonModel;
        private ButtonModel _randomClubButtonModel;
        private ButtonModel _backButtonModel;


        #region [ -- PROPERTIES -- ]

        public ButtonModel CustomClubButtonModel { get => _customClubButtonModel; set => this.SetField(ref _customClubButtonModel, value); }
        public ButtonModel RandomClubButtonModel { get => _randomClubButtonModel; set => this.SetField(ref _randomClubButtonModel, value); }
        public ButtonModel BackButtonModel { get => _backButtonModel; set => this.SetField(ref _backButtonModel, value); }

        #endregion

        public MainNewGameScreenModel()
        {
            InitializeModel();
        }


        /// <summary>
        /// Returns at once while IsInitializationLocked is set, so a second call made during
        /// initialization does nothing. The lock is released only at the end.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // The localized title holds "title|subtitle". For "A|B", title is "A" and subtitle is
            // "B". For "A", subtitle becomes empty. Empty segments are dropped, so "|B" makes "B"
            // the title. At least one non-empty segment is needed, or gameTitle[0] throws.
            string[] gameTitle = GameLanguageService.Get("game_title").Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            string[] gameCompany = GameLanguageService.Get("game_company").Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            Language = new
            {
                TitleText = gameTitle[0],
                SubTitleText = gameTitle.Length > 1 ? gameTitle[1] : "",
                CompanyUrl = "https://www.game-company.example",
                GameVersion = GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""),
            };


            // These counts are format arguments {0} and {1} for the localized custom-club
            // description string below.
            int leagueCount = GameDatabaseService.GetLeagueList().Count;
            int clubCount = GameDatabaseService.GetClubList(true).Count;

            CustomClubButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/Bulb_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("custom_club"),
                Description = string.Format(GameLanguageService.Get("custom_club-description"), leagueCount, clubCount)
            };

            RandomClubButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/QuestionMark_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("random_club"),
                Description = GameLanguageService.Get("random_club-description")
            };

            BackButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                Text = GameLanguageService.Get("back"),
                Description = GameLanguageService.Get("back-description")
            };


            UnlockInitialization();
        }


        #region  [ -- ACTIONS -- ]

        public void CustomClubButtonClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.MainSelectClub);
        }


        /// <summary>
        /// The random club is assigned through GameUserService before navigation, so it is in place
        /// when the user-selection screen is reached.
        /// </summary>
        public void RandomClubButtonClickAction()
        {
            GameUserService.SetUserClubAsRandomClub();

            GameScreenService.MoveToScreen(EGameScreen.MainSelectUser);
        }


        public void BackButtonClickAction()
        {
            // The screen service is cleared before returning to the main screen.
            GameScreenService.Clear(false);

            GameScreenService.MoveToScreen(EGameScreen.Main);
        }


        public void CompanyLinkClickAction()
        {
            // UseShellExecute must be true so the operating system opens the URL with its default
            // handler. On .NET Core its default is false, and starting a URL directly then fails.
            Process.Start(new ProcessStartInfo("https://www.facebook.com/examplegame") { UseShellExecute = true });
        }

        #endregion
    }
}
