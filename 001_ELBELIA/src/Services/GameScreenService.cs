/*
 * Keeps one WPF UserControl per game screen stacked in a host Grid and switches between them by
 * visibility, with a navigation history whose index 0 is the screen shown now. Initialize must run
 * first: it builds the controls and creates the empty history and model cache. MoveToScreen pushes
 * a new screen instance unless it matches the current one, hides the other controls for non-modal
 * screens, gives the target control a view model, and shows it. Many screens cache their model by
 * instance key and reinitialize it on return, so their state survives navigation until Clear drops
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using ELBELIA.RT.Database;
using ELBELIA.Services.Screen;
using ELBELIA.UI;

namespace ELBELIA.Services
{
    public static class GameScreenService
    {
        /// <summary>
        /// The UI dispatcher captured at startup and handed to each overflow screen model.
        /// </summary>
        private static Dispatcher _dispatcher;
        private static Grid _panel;
        /// <summary>
        /// One control per screen type, created once in Initialize and reused for the whole
        /// session.
        /// </summary>
        private static Dictionary<EGameScreen, UserControl> _controlDictionary;
        /// <summary>
        /// View models keyed by GameScreenInstance.Key; a later visit with the same key reuses and
        /// reinitializes the stored model.
        /// </summary>
        private static Dictionary<string, object> _modelDictionary;
        /// <summary>
        /// Navigation history, newest first.
        /// </summary>
        private static List<GameScreenInstance> _instanceList;

        /// <summary>
        /// All controls are added to the panel here, and only their visibility changes later. Until
        /// this runs, history and cache are null and the other methods throw.
        /// </summary>
        public static void Initialize(Dispatcher dispatcher, Grid panel)
        {
            _dispatcher = dispatcher;
            _panel = panel;
            _controlDictionary = new Dictionary<EGameScreen, UserControl>
            {
                { EGameScreen.Main, new MainScreen() },
                { EGameScreen.MainNewGame, new MainNewGameScreen() },
                { EGameScreen.MainSaveLoad, new MainSaveLoadScreen() },
                { EGameScreen.MainOptions, new MainOptionsScreen() },
                { EGameScreen.MainSelectClub, new MainSelectClubScreen() },
                { EGameScreen.MainSelectUser, new MainSelectUserScreen() },
                { EGameScreen.MainLoading, new MainLoadingScreen() },
                { EGameScreen.ChangeClub, new ChangeClubScreen() },
                { EGameScreen.Messages, new MessagesScreen() },
                { EGameScreen.Team, new TeamScreen() },
                { EGameScreen.Player, new PlayerScreen() },
                { EGameScreen.Tactics, new TacticsScreen() },
                { EGameScreen.Transfers, new TransfersScreen() },
                { EGameScreen.Statistics, new StatisticsScreen() },
                { EGameScreen.League, new LeagueScreen() },
                { EGameScreen.ClubTournament, new ClubTournamentScreen() },
                { EGameScreen.NationTournament, new NationTournamentScreen() },
                { EGameScreen.Finances, new FinancesScreen() },
                { EGameScreen.Facilities, new FacilitiesScreen() },
                { EGameScreen.Match, new MatchScreen() },
                { EGameScreen.Overflow, new OverflowScreen() },
                { EGameScreen.Error, new ErrorScreen() }
            };

            foreach (KeyValuePair<EGameScreen, UserControl> keyValuePair in _controlDictionary)
            {
                _panel.Children.Add(keyValuePair.Value);
            }
            
            GameScreenService.Clear();
        }

        /// <summary>
        /// A soft clear keeps the two newest history entries and the cached "[Team] [Search]"
        /// model; a full clear replaces both collections. Soft mode needs at least two entries,
        /// because with fewer Count - 2 is negative and RemoveRange throws. Example: five entries
        /// keep indexes 0 and 1.
        /// </summary>
        public static void Clear(bool soft = false)
        {
            if (soft)
            {
                _instanceList.RemoveRange(2, _instanceList.Count - 2);
                // ToList copies the keys first, because removing from the dictionary while
                // enumerating its Keys would throw.
                foreach (string key in _modelDictionary.Keys.Where(x => x != "[Team] [Search]").ToList())
                {
                    _modelDictionary.Remove(key);
                }
            }
            else
            {
                _modelDictionary = new Dictionary<string, object>();
                _instanceList = new List<GameScreenInstance>();
            }
        }

        /// <summary>
        /// Checks only the current screen, and throws if the history is empty.
        /// </summary>
        public static bool IsInScreen(EGameScreen screen)
        {
            return _instanceList[0].Type == screen;
        }

        public static void MoveToScreen(EGameScreen screen, params string[] parameters)
        {
            MoveToScreen(new GameScreenInstance(screen, parameters));
        }
        
        /// <summary>
        /// True when there is at least one entry behind the current one.
        /// </summary>
        public static bool CanMoveToPreviousScreen()
        {
            return _instanceList.Count > 1;
        }

        /// <summary>
        /// Drops the current entry and shows the next one, which is not pushed again because it
        /// equals index 0. Example: [Player, Team, Main] becomes [Team, Main] and Team is shown. If
        /// the history empties, Main is shown and becomes the only entry. With an empty history,
        /// RemoveAt throws.
        /// </summary>
        public static void MoveToPreviousScreen()
        {
            _instanceList.RemoveAt(0);
            
            if (_instanceList.Count > 0)
            {
                MoveToScreen(_instanceList[0]);
            }
            else
            {
                MoveToScreen(new GameScreenInstance(EGameScreen.Main));
            }
        }

        /// <summary>
        /// Re-shows the current entry and rebuilds its model, without adding a history entry.
        /// </summary>
        public static void MoveToActualScreen()
        {
            MoveToScreen(_instanceList[0]);
        }
        
        /// <summary>
        /// Modal screens appear over the current screen without hiding it.
        /// </summary>
        private static bool IsScreenModal(EGameScreen screen)
        {
            return screen == EGameScreen.Error || screen == EGameScreen.Overflow;
        }

        /// <summary>
        /// Unknown screen types return without touching history. Duplicates are detected by
        /// ToString, so moving to the screen already on top rebuilds it without growing the
        /// history.
        /// </summary>
        private static void MoveToScreen(GameScreenInstance instance)
        {
            if (!_controlDictionary.ContainsKey(instance.Type))
            {
                return;
            }
            
            var control = _controlDictionary[instance.Type];
            if (_instanceList.Count == 0 || _instanceList.First().ToString() != instance.ToString())
            {
                _instanceList.Insert(0, instance);
            }

            // Modal screens still go into history, so going back from one returns to the screen
            // beneath, which then hides the modal control again.
            if (!IsScreenModal(instance.Type))
            {
                foreach (var keyValuePair in _controlDictionary)
                {
                    keyValuePair.Value.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // Error, the Main screens, ChangeClub, Messages, Overflow and Match get a new model on
            // every visit; the other screens keep theirs in _modelDictionary.
            if (instance.Type == EGameScreen.Error)
            {
                control.DataContext = new ErrorScreenModel(instance.Parameters.ToList());
            }
            else if (instance.Type == EGameScreen.Main)
            {
                control.DataContext = new MainScreenModel();
            }
            else if (instance.Type == EGameScreen.MainNewGame)
            {
                control.DataContext = new MainNewGameScreenModel();
            }
            else if (instance.Type == EGameScreen.MainSaveLoad)
            {
                // Parameters[0] must parse as an EMainSaveLoadScreenMode, or Enum.Parse throws; a
                // missing parameter throws IndexOutOfRangeException.
                EMainSaveLoadScreenMode mode =
                    (EMainSaveLoadScreenMode)System.Enum.Parse(typeof(EMainSaveLoadScreenMode), instance.Parameters[0]);
                control.DataContext = new MainSaveLoadScreenModel(mode);
            }
            else if (instance.Type == EGameScreen.MainOptions)
            {
                control.DataContext = new MainOptionsScreenModel();
            }
            else if (instance.Type == EGameScreen.MainSelectClub)
            {
                control.DataContext = new MainSelectClubScreenModel();
            }
            else if (instance.Type == EGameScreen.MainSelectUser)
            {
                control.DataContext = new MainSelectUserScreenModel();
            }
            else if (instance.Type == EGameScreen.MainLoading)
            {
                control.DataContext = new MainLoadingScreenModel();
            }
            else if (instance.Type == EGameScreen.ChangeClub)
            {
                control.DataContext = new ChangeClubScreenModel();
            }
            else if (instance.Type == EGameScreen.Messages)
            {
                control.DataContext = new MessagesScreenModel();
            }
            else if (instance.Type == EGameScreen.Team)
            {
                // Team screens take their mode in Parameters[0]; nation and club rosters also need
                // a lookup value in Parameters[1].
                ETeamScreenMode mode = (ETeamScreenMode)System.Enum.Parse(typeof(ETeamScreenMode), instance.Parameters[0]);
                switch (mode)
                {
                    case ETeamScreenMode.Search:
                    case ETeamScreenMode.RosterUserClubActive:
                    case ETeamScreenMode.RosterUserClubPasive:
                    case ETeamScreenMode.Draft:
                        // A cached model takes the new mode and is reinitialized instead of being
                        // replaced.
                        if (!_modelDictionary.ContainsKey(instance.Key))
                        {
                            _modelDictionary[instance.Key] = new TeamScreenModel(mode);
                        }
                        else
                        {
                            var model = (TeamScreenModel) _modelDictionary[instance.Key];
                            model.ScreenMode = mode;
                            model.InitializeModel();
                        }
                        control.DataContext = _modelDictionary[instance.Key];
                        break;
                    
                    case ETeamScreenMode.RosterNation:
                        // The nation is used only when the model is first created; a cached model
                        // under the same key keeps the nation it was built with.
                        RT.Database.Entities.GameNation gameNation = GameDatabaseService.GetNation(instance.Parameters[1]);
                        if (!_modelDictionary.ContainsKey(instance.Key))
                        {
                            _modelDictionary[instance.Key] = new TeamScreenModel(mode, gameNation);
                        }
                        else
                        {
                            var model = (TeamScreenModel) _modelDictionary[instance.Key];
                            model.InitializeModel();
                        }
                        control.DataContext = _modelDictionary[instance.Key];
                        break;
                    
                    case ETeamScreenMode.RosterClub:
                        // The club is used the same way: it is passed only to a newly created
                        // model.
                        RT.Database.Entities.GameClub gameClub = GameDatabaseService.GetClub(instance.Parameters[1]);
                        if (!_modelDictionary.ContainsKey(instance.Key))
                        {
                            _modelDictionary[instance.Key] = new TeamScreenModel(mode, gameClub);
                        }
                        else
                        {
                            var model = (TeamScreenModel) _modelDictionary[instance.Key];
                            model.InitializeModel();
                        }
                        control.DataContext = _modelDictionary[instance.Key];
                        break;
                }
            }
            else if (instance.Type == EGameScreen.Player)
            {
                // Needs the mode in Parameters[0] and the player lookup value in Parameters[1];
                // the player is fetched on every visit.
                EPlayerScreenMode mode = (EPlayerScreenMode)System.Enum.Parse(typeof(EPlayerScreenMode), instance.Parameters[0]);
                RT.Database.Entities.GamePlayer gamePlayer = GameDatabaseService.GetPlayer(instance.Parameters[1]);
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new PlayerScreenModel(mode, gamePlayer);
                }
                else
                {
                    var model = (PlayerScreenModel) _modelDictionary[instance.Key];
                    // A cached model always goes back to Info mode; the parsed mode is used only
                    // for a new model.
                    model.ScreenMode = EPlayerScreenMode.Info;
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Tactics)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    // Tactics always opens on BasicFormationsInfo, whether the model is new or
                    // cached.
                    _modelDictionary[instance.Key] = new TacticsScreenModel(ETacticsScreenMode.BasicFormationsInfo);
                }
                else
                {
                    var model = (TacticsScreenModel) _modelDictionary[instance.Key];
                    model.ScreenMode = ETacticsScreenMode.BasicFormationsInfo;
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Transfers)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new TransfersScreenModel();
                }
                else
                {
                    var model = (TransfersScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Statistics)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new StatisticsScreenModel();
                }
                else
                {
                    var model = (StatisticsScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.League)
            {
                // The league parameter is optional; without it, the parameterless model
                // constructor is used.
                RT.Database.Entities.GameLeague league = instance.Parameters.Length > 0 ? GameDatabaseService.GetLeague(instance.Parameters[0]) : null;
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = league != null ? new LeagueScreenModel(league) : new LeagueScreenModel();
                }
                else
                {
                    var model = (LeagueScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.ClubTournament)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new ClubTournamentScreenModel();
                }
                else
                {
                    var model = (ClubTournamentScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.NationTournament)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new NationTournamentScreenModel();
                }
                else
                {
                    var model = (NationTournamentScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Finances)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    _modelDictionary[instance.Key] = new FinancesScreenModel();
                }
                else
                {
                    var model = (FinancesScreenModel) _modelDictionary[instance.Key];
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Facilities)
            {
                if (!_modelDictionary.ContainsKey(instance.Key))
                {
                    // Facilities always opens in Info mode, whether the model is new or cached.
                    _modelDictionary[instance.Key] = new FacilitiesScreenModel(EFacilitiesScreenMode.Info);
                }
                else
                {
                    var model = (FacilitiesScreenModel) _modelDictionary[instance.Key];
                    model.ScreenMode = EFacilitiesScreenMode.Info;
                    model.InitializeModel();
                }
                control.DataContext = _modelDictionary[instance.Key];
            }
            else if (instance.Type == EGameScreen.Overflow)
            {
                EOverflowScreenMode mode = (EOverflowScreenMode)System.Enum.Parse(typeof(EOverflowScreenMode), instance.Parameters[0]);
                // Parameters[0] must parse as an EOverflowScreenMode.
                control.DataContext = new OverflowScreenModel(_dispatcher, mode);
            }
            else if (instance.Type == EGameScreen.Match)
            {
                // Parameters[0] is the lookup value for the club match to show.
                RT.Database.Entities.GameClubMatch gameClubMatch = GameDatabaseService.GetClubMatch(instance.Parameters[0]);
                control.DataContext = new MatchScreenModel(gameClubMatch);
            }

            // Shown only after its DataContext is set, so the control never appears with a stale
            // model.
            control.Visibility = System.Windows.Visibility.Visible;
            // StartFlow runs only after the overflow control is visible.
            if (instance.Type == EGameScreen.Overflow)
            {
                ((OverflowScreenModel)control.DataContext).StartFlow();
            }
        }
    }
}
