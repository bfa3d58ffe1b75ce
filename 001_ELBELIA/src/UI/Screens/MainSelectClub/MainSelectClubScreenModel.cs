/*
 * Drives a cascading club picker with four levels: continent, then nation, then league, then club.
 * Each list is rebuilt from GameDatabaseService filtered by the level above. On first load the
 * selection starts at a default league chosen from the game language. Changing a selected
 * continent, nation or league calls RefreshModel to rebuild only the lower levels. The refresh
 * lock keeps those setter-triggered calls from recursing while RefreshModel is itself assigning
 * selections. Continue stores the chosen club as the user's club and moves to user selection.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Language;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ELBELIA.UI
{
    public class MainSelectClubScreenModel : BaseModel
    {
        private ButtonModel _backButtonModel;
        private ButtonModel _continueButtonModel;

        /// <summary>
        /// Each level has an ordered collection for the view and a selected item that drives the
        /// next level's query.
        /// </summary>
        private SmartCollection<GameContinent> _continentCollection;
        private GameContinent _selectedContinent;

        private SmartCollection<GameNation> _nationCollection;
        private GameNation _selectedNation;

        private SmartCollection<GameLeague> _leagueCollection;
        private GameLeague _selectedLeague;

        private SmartCollection<GameClub> _clubCollection;
        private GameClub _selectedClub;


        #region [ -- PROPERTIES -- ]

        public ButtonModel BackButtonModel { get => _backButtonModel; set => this.SetField(ref _backButtonModel, value); }
        public ButtonModel ContinueButtonModel { get => _continueButtonModel; set => this.SetField(ref _continueButtonModel, value); }


        public SmartCollection<GameContinent> ContinentCollection { get => _continentCollection; set => this.SetField(ref _continentCollection, value); }
        /// <summary>
        /// Runs the refresh even when SetField sees no change. RefreshModel(false) rebuilds
        /// nations, leagues and clubs. The nation setter below skips continents and nations, and
        /// the league setter rebuilds clubs only.
        /// </summary>
        public GameContinent SelectedContinent { get => _selectedContinent; set { this.SetField(ref _selectedContinent, value); RefreshModel(false); } }

        public SmartCollection<GameNation> NationCollection { get => _nationCollection; set => this.SetField(ref _nationCollection, value); }
        public GameNation SelectedNation { get => _selectedNation; set { this.SetField(ref _selectedNation, value); RefreshModel(false, false); } }

        public SmartCollection<GameLeague> LeagueCollection { get => _leagueCollection; set => this.SetField(ref _leagueCollection, value); }
        public GameLeague SelectedLeague { get => _selectedLeague; set { this.SetField(ref _selectedLeague, value); RefreshModel(false, false, false); } }

        public SmartCollection<GameClub> ClubCollection { get => _clubCollection; set => this.SetField(ref _clubCollection, value); }
        public GameClub SelectedClub { get => _selectedClub; set => this.SetField(ref _selectedClub, value); }

        #endregion

        public MainSelectClubScreenModel()
        {
            InitializeModel();
        }


        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            string[] gameCompany = GameLanguageService.Get("game_company").Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            Language = new
            {
                ContinentText = GameLanguageService.Get("continent") + ":",
                NationText = GameLanguageService.Get("nation") + ":",
                LeagueText = GameLanguageService.Get("league") + ":",
                ClubText = GameLanguageService.Get("club") + ":",
                CompanyUrl = "https://www.game-company.example",
                GameVersion = GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""),
            };


            BackButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("back"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };

            ContinueButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("continue"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };


            // The full refresh runs here, after the buttons exist, inside the initialization lock.
            RefreshModel();


            UnlockInitialization();
        }


        /// <summary>
        /// The flags say which levels to rebuild, and a rebuilt level reselects its item before the
        /// next level queries it. When a flag is false, that level's current selection is used as
        /// the filter.
        /// </summary>
        public void RefreshModel(bool refreshContinentList = true, bool refreshNationList = true, bool refreshLeagueList = true, bool refreshClubList = true)
        {
            // RefreshModel assigns SelectedContinent, SelectedNation and SelectedLeague, and each
            // of their setters calls RefreshModel again. The lock makes those nested calls return
            // at once, and this outer call handles the lower levels itself.
            if (IsRefreshLocked) return;
            LockRefresh();
            // A default league exists only on a full refresh. When the user picks an item, it
            // stays null and every lower level falls back to its first entry.
            GameLeague defaultLeague = null;

            if (refreshContinentList)
            {
                switch (GameSettingsService.Language)
                {
                    // Slovak and Czech pick their nation's league with the highest Quality. US and
                    // every other language pick the league whose CurrentName is "NHL". If none
                    // matches, defaultLeague stays null and the first entries are used.
                    case EGameLanguage.SVK: defaultLeague = GameDatabaseService.GetLeagueList(GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "SVK")).OrderByDescending(x => x.Quality).FirstOrDefault(); break;
                    case EGameLanguage.CZE: defaultLeague = GameDatabaseService.GetLeagueList(GameDatabaseService.GetNationList().FirstOrDefault(x => x.ThreeLetters == "CZE")).OrderByDescending(x => x.Quality).FirstOrDefault(); break;
                    case EGameLanguage.USA: defaultLeague = GameDatabaseService.GetLeagueList().FirstOrDefault(x => x.CurrentName == "NHL"); break;
                    default: defaultLeague = GameDatabaseService.GetLeagueList().FirstOrDefault(x => x.CurrentName == "NHL"); break;
                }
            }


            if (refreshContinentList)
            {
                var continents = GameDatabaseService.GetUniqueContinentList().OrderBy(x => x.CurrentName);

                ContinentCollection = new SmartCollection<GameContinent>();

                ContinentCollection.AddRange(continents);

                // Each level calls First() on its sorted list, so every selected continent, nation
                // and league needs at least one entry. Otherwise First() throws
                // InvalidOperationException.
                SelectedContinent = defaultLeague != null ? defaultLeague.Nation.Continent : continents.First();
            }

            if (refreshNationList)
            {
                // Nations are filtered by the continent just selected, which is why the continent
                // step must run first.
                var nations = GameDatabaseService.GetUniqueNationList(SelectedContinent).OrderBy(x => x.CurrentName);

                NationCollection = new SmartCollection<GameNation>();

                NationCollection.AddRange(nations);

                SelectedNation = defaultLeague != null ? defaultLeague.Nation : nations.First();
            }

            if (refreshLeagueList)
            {
                // Leagues are ordered by MaxQuality, highest first, so with no default league the
                // strongest league of the nation is preselected. The default league is ranked by
                // Quality, a different property.
                var leagues = GameDatabaseService.GetLeagueList(SelectedNation).OrderByDescending(x => x.MaxQuality);

                LeagueCollection = new SmartCollection<GameLeague>();

                LeagueCollection.AddRange(leagues);

                // On a full refresh the default league is selected even though it comes from its
                // own query rather than this list.
                SelectedLeague = defaultLeague ?? leagues.First();
            }

            if (refreshClubList)
            {
                var clubs = GameDatabaseService.GetClubList(SelectedLeague).OrderBy(x => x.CurrentName);

                ClubCollection = new SmartCollection<GameClub>();

                ClubCollection.AddRange(clubs);

                // Clubs are ordered by name, so the alphabetically first club of the league starts
                // out selected.
                SelectedClub = ClubCollection.First();
            }


            UnlockRefresh();
        }


        #region [ -- ACTIONS -- ]

        public void BackButtonClickAction()
        {
            GameScreenService.MoveToPreviousScreen();
        }


        public void ContinueButtonClickAction()
        {
            // The selected club is stored through GameUserService before the user-selection screen
            // is shown.
            GameUserService.SetUserClub(SelectedClub, false);

            GameScreenService.MoveToScreen(EGameScreen.MainSelectUser);
        }


        public void CompanyLinkClickAction()
        {
            Process.Start(new ProcessStartInfo("http://game-site.example/") { UseShellExecute = true });
        }

        #endregion
    }
}
