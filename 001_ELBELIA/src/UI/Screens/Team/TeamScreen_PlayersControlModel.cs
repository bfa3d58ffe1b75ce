/*
 * Turns a list of players into the row models of a team screen's players table, paged when asked.
 * The constructors store their inputs and call InitializeModel. InitializeModel builds the column
 * labels and the page buttons, then calls RefreshModel when there are players. RefreshModel sorts
 * the list in the two roster modes, takes the current page from Pagging, and builds one row model
 * per player. In RosterUserClubActive mode each row also gets the formation slots it can choose
 * and whether its power play, penalty kill and shootout controls show. The page button actions
 * move Pagging and then rebuild the rows.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace ELBELIA.UI
{
    public class TeamScreen_PlayersControlModel : BaseModel
    {
        #region VARIABLE

        /// <summary>
        /// Owning screen model, passed on to every row model.
        /// </summary>
        private TeamScreenModel                                                                                     _teamScreenModel;
        /// <summary>
        /// Decides which label columns are filled, how the list is sorted and whether formation
        /// data is computed for the rows.
        /// </summary>
        private ETeamScreenMode                                                                                     _screenMode;
        /// <summary>
        /// Set only by the second constructor and passed to row models only in RosterClub mode.
        /// </summary>
        private GameClub                                                                                            _club;
        /// <summary>
        /// Replaced by a sorted copy on each refresh in the two roster modes, so callers holding
        /// the original list do not see the new order.
        /// </summary>
        private List<GamePlayer>                                                                                    _playerList;
        /// <summary>
        /// Replaced by a new instance on every refresh rather than cleared and refilled.
        /// </summary>
        private SmartCollection<TeamScreen_PlayersControl_ItemControlModel>                                         _itemControlModelCollection;
        private bool                                                                                                _usePagging;
        /// <summary>
        /// Rebuilt in InitializeModel and again on each refresh in the roster modes, always from
        /// the current PlayerList.
        /// </summary>
        private TeamScreenPagging                                                                                   _pagging;
        /// <summary>
        /// Its IsEnabled comes from Pagging and is updated only by the page button actions.
        /// </summary>
        private ButtonModel                                                                                         _priorButtonModel;
        private ButtonModel                                                                                         _nextButtonModel;

        #endregion

        #region EVENT

        /// <summary>
        /// Raised at the end of each refresh with the newly built row collection.
        /// </summary>
        public event Action<SmartCollection<TeamScreen_PlayersControl_ItemControlModel>>                            ItemsChanged;

        #endregion

        #region PROPERTY

        public TeamScreenModel                                                                                      TeamScreenModel                     { get { return _teamScreenModel; }              set { SetField(ref _teamScreenModel, value); } }
        public ETeamScreenMode                                                                                      ScreenMode                          { get { return _screenMode; }                   set { SetField(ref _screenMode, value); } }
        public GameClub                                                                                             Club                                { get { return _club; }                         set { SetField(ref _club, value); } }
        public List<GamePlayer>                                                                                     PlayerList                          { get { return _playerList; }                   set { SetField(ref _playerList, value); } }
        public SmartCollection<TeamScreen_PlayersControl_ItemControlModel>                                          ItemControlModelCollection          { get { return _itemControlModelCollection; }   set { SetField(ref _itemControlModelCollection, value); } }
        public bool                                                                                                 UsePagging                          { get { return _usePagging; }                   set { SetField(ref _usePagging, value); } }
        public TeamScreenPagging                                                                                    Pagging                             { get { return _pagging; }                      set { SetField(ref _pagging, value); } }
        public ButtonModel                                                                                          PriorButtonModel                    { get { return _priorButtonModel; }             set { SetField(ref _priorButtonModel, value); } }
        public ButtonModel                                                                                          NextButtonModel                     { get { return _nextButtonModel; }              set { SetField(ref _nextButtonModel, value); } }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Used when rows need no club: RosterClub rows are built with a null club.
        /// </summary>
        public TeamScreen_PlayersControlModel(TeamScreenModel teamScreenModel, ETeamScreenMode screenMode, List<GamePlayer> playerList, bool usePagging)
        {
            // Attributes
            TeamScreenModel = teamScreenModel;
            ScreenMode = screenMode;
            PlayerList = playerList;
            UsePagging = usePagging;
            // Initialization
            InitializeModel();
        }

        /// <summary>
        /// Same as the other constructor, but also stores the club handed to each row in RosterClub
        /// mode.
        /// </summary>
        public TeamScreen_PlayersControlModel(TeamScreenModel teamScreenModel, ETeamScreenMode screenMode, GameClub club, List<GamePlayer> playerList, bool usePagging)
        {
            // Attributes
            TeamScreenModel         = teamScreenModel;
            // Inputs are stored before InitializeModel runs, because it reads all of them.
            ScreenMode = screenMode;
            Club                    = club;
            PlayerList              = playerList;
            UsePagging              = usePagging;
            // Initialization
            InitializeModel();
        }

        #endregion

        #region METHOD

        /// <summary>
        /// Runs at most once while the initialization lock is held; both constructors call it.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked == true)
            {
                return;
            }

            // Taken before any work, so a second call that arrives during this one returns at
            // once.
            LockInitialization();

            // Language
            Language = (
                    position: GameLanguageService.Get("position-short"),
                    club: (ScreenMode != ETeamScreenMode.Draft && ScreenMode != ETeamScreenMode.RosterUserClubActive)                   ? GameLanguageService.Get("club")                               : "",
                    formations: (ScreenMode == ETeamScreenMode.RosterUserClubActive)                                                    ? GameLanguageService.Get("formations-short")                   : "",
                    drafts: (ScreenMode == ETeamScreenMode.Draft)                                                                       ? GameLanguageService.Get("draft_score")                        : "",
                    power_plays: (ScreenMode == ETeamScreenMode.RosterUserClubActive)                                                   ? GameLanguageService.Get("power_plays-short")                  : "",
                    penalty_kills: (ScreenMode == ETeamScreenMode.RosterUserClubActive)                                                 ? GameLanguageService.Get("penalty_kills-short")                : "",
                    shootouts: (ScreenMode == ETeamScreenMode.RosterUserClubActive)                                                     ? GameLanguageService.Get("shootouts-short")                    : "",
                    player: GameLanguageService.Get("player"),
                    age: GameLanguageService.Get("age"),
                    nation: GameLanguageService.Get("nation"),
                    form: GameLanguageService.Get("form"),
                    condition: GameLanguageService.Get("condition"),
                    contract: GameLanguageService.Get("contract"),
                    games_played: GameLanguageService.Get("stats-gp-short"),
                    score: GameLanguageService.Get("stats-g-short") + "/" + GameLanguageService.Get("stats-ga-short"),
                    assists: GameLanguageService.Get("stats-a-short") + "/" + GameLanguageService.Get("stats-gaa-short"),
                    time_points_saves: GameLanguageService.Get("stats-tp-short") + "/" + GameLanguageService.Get("stats-svs-short"),
                    value: GameLanguageService.Get("value"),
                    quality: GameLanguageService.Get("quality"),
                    noresults: GameLanguageService.Get("empty_results")
                );

            // The alternative controls, such as the empty results text whose label is set above,
            // are driven by whether the list is empty.
            AlternativeControlsVisibility = (PlayerList.Count == 0).ToVisibility();

            // First paging over the unsorted list, so the button states below have a source; the
            // roster modes build it again after sorting.
            Pagging = new TeamScreenPagging(PlayerList, UsePagging);

            // Both buttons share the same brushes and size and differ only in icon and in which
            // paging flag sets IsEnabled.
            PriorButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                IsEnabled = Pagging.IsPriorButtonEnabled
            };

            NextButtonModel = new ButtonModel
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/RightTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                IsEnabled = Pagging.IsNextButtonEnabled
            };

            // With no players no rows are built, so RefreshModel and its First call on the page
            // are never reached from here with an empty list.
            if (PlayerList == null || PlayerList.Count == 0)
            {
                return;
            }

            RefreshModel();

            // The initialization lock is released only on the path that ran a refresh.
            UnlockInitialization();
        }

        /// <summary>
        /// Builds the rows for the current page; guarded by its own refresh lock so a nested call
        /// returns without doing anything.
        /// </summary>
        public void RefreshModel()
        {
            if (IsRefreshLocked == true)
            {
                return;
            }

            LockRefresh();

            // Get list
            if (ScreenMode == ETeamScreenMode.RosterUserClubActive)
            {
                // Sort order: position, then user club players first, then players with a
                // formation slot above zero ahead of those without, then by slot ascending, then
                // healthy before injured (false sorts before true), then highest quality first.
                // For two left wings of the user club with slots 2 and 0, the one in slot 2 comes
                // first.
                PlayerList = PlayerList.OrderBy(x => x.Position).ThenByDescending(x => x.CurrentClub.IsUserClub).ThenByDescending(x => x.ClubFormationIndex > 0).ThenBy(x => x.ClubFormationIndex).ThenBy(x => x.IsInjured).ThenByDescending(x => x.CurrentQuality).ToList();
                // Paging is rebuilt so that pages cut the sorted list, not the old order.
                Pagging = new TeamScreenPagging(PlayerList, UsePagging);
            }
            else if (ScreenMode == ETeamScreenMode.RosterClub)
            {
                // Same idea without club or formation keys: position, healthy first, then best
                // quality first.
                PlayerList = PlayerList.OrderBy(x => x.Position).ThenBy(x => x.IsInjured).ThenByDescending(x => x.CurrentQuality).ToList();
                Pagging = new TeamScreenPagging(PlayerList, UsePagging);

            }

            // Only the current page is turned into rows, and the formation helpers below count
            // players on this page alone.
            var currentPlayerList = Pagging.GetPaggedPlayerList();
            // Seeded with the first player's position so the first row never counts as a group
            // change.
            var currentPosition = currentPlayerList.First().Position;
            // Get collection
            var itemControlModelList = new List<TeamScreen_PlayersControl_ItemControlModel>();
            for (int i = 0; i < currentPlayerList.Count; i++)
            {
                // True on the first row of each new position group on this page, letting the row
                // mark where the group starts.
                var indexIncreased = currentPlayerList[i].Position != currentPosition;
                currentPosition = (indexIncreased == true) ? currentPlayerList[i].Position : currentPosition;

                // Get dynamic values
                var formationIndexCollection = (ScreenMode == ETeamScreenMode.RosterUserClubActive) ? GetFormationIndexCollection(currentPlayerList, currentPlayerList[i]) : new SmartCollection<GamePlayerFormationIndexWithText>();
                var formationPPControlsVisibility = (ScreenMode == ETeamScreenMode.RosterUserClubActive) ? GetFormationPPControlsVisibility(currentPlayerList, currentPlayerList[i]) : Visibility.Collapsed;
                var formationPKControlsVisibility = (ScreenMode == ETeamScreenMode.RosterUserClubActive) ? GetFormationPKControlsVisibility(currentPlayerList, currentPlayerList[i]) : Visibility.Collapsed;
                var formationSOControlsVisibility = (ScreenMode == ETeamScreenMode.RosterUserClubActive) ? GetFormationSOControlsVisibility(currentPlayerList, currentPlayerList[i]) : Visibility.Collapsed;
                // Only RosterClub rows receive the club; the other modes use the constructor
                // overload without it.
                if (ScreenMode == ETeamScreenMode.RosterClub)
                {
                    itemControlModelList.Add(new TeamScreen_PlayersControl_ItemControlModel(TeamScreenModel, ScreenMode, i, indexIncreased, Club, currentPlayerList[i], formationIndexCollection, formationPPControlsVisibility, formationPKControlsVisibility, formationSOControlsVisibility));
                }
                else
                {
                    itemControlModelList.Add(new TeamScreen_PlayersControl_ItemControlModel(TeamScreenModel, ScreenMode, i, indexIncreased, currentPlayerList[i], formationIndexCollection, formationPPControlsVisibility, formationPKControlsVisibility, formationSOControlsVisibility));
                }
            }

            // A fresh collection is assigned through the property setter, and listeners of
            // ItemsChanged also receive it directly.
            ItemControlModelCollection = new SmartCollection<TeamScreen_PlayersControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);
            ItemsChanged?.Invoke(ItemControlModelCollection);

            UnlockRefresh();
        }

        /// <summary>
        /// Lists the formation slots a player may pick from: slot 0 plus numbered slots up to the
        /// limit. A slot is offered when it is the player's own slot or still has room on the given
        /// list.
        /// </summary>
        public SmartCollection<GamePlayerFormationIndexWithText> GetFormationIndexCollection(List<GamePlayer> playerList, GamePlayer player)
        {
            var collection = new SmartCollection<GamePlayerFormationIndexWithText>();

            // Goalies get slots 0 to 2; every other position gets slots 0 to 4.
            int formationLimit = (player.Position == EGamePlayerPosition.G) ? 2 : 4;
            for (int i = 0; i <= formationLimit; i++)
            {
                // Non-defence positions allow one player of that position per slot.
                if (player.Position != EGamePlayerPosition.D)
                {
                    // Example: a left wing in slot 0 while other left wings hold slots 1 and 3 is
                    // offered 0, 2 and 4.
                    if (i == 0 || player.ClubFormationIndex == i || playerList.Any(x => x.Position == player.Position && x.ClubFormationIndex == i) == false)
                    {
                        collection.Add(new GamePlayerFormationIndexWithText(player.Position, i));
                    }
                }
                else
                {
                    // Defence allows two defencemen per slot, so a slot is offered until two of
                    // them hold it.
                    if (i == 0 || player.ClubFormationIndex == i || playerList.Count(x => x.Position == player.Position && x.ClubFormationIndex == i) < 2)
                    {
                        collection.Add(new GamePlayerFormationIndexWithText(player.Position, i));
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Goalies never show power play controls; for the other positions the condition passed to
        /// ToVisibility is whether fewer than the limit of that position are marked available.
        /// </summary>
        public Visibility GetFormationPPControlsVisibility(List<GamePlayer> playerList, GamePlayer player)
        {
            if (player.Position == EGamePlayerPosition.G)
            {
                return Visibility.Collapsed;
            }

            // Two defencemen or one player of each forward position can be marked for the power
            // play.
            int limit = (player.Position == EGamePlayerPosition.D) ? 2 : 1;

            // Example: with one defenceman already marked, the count 1 is below the limit 2, so
            // the condition is true for every defenceman.
            return (playerList.Count(x => x.Position == player.Position && x.ClubIsAvailableForPP) < limit).ToVisibility();
        }

        /// <summary>
        /// Defencemen are counted among themselves, while forwards are counted together across all
        /// three forward positions.
        /// </summary>
        public Visibility GetFormationPKControlsVisibility(List<GamePlayer> playerList, GamePlayer player)
        {
            if (player.Position == EGamePlayerPosition.G)
            {
                return Visibility.Collapsed;
            }
            else if (player.Position == EGamePlayerPosition.D)
            {
                // The condition stays true until two defencemen are marked available for the
                // penalty kill.
                return (playerList.Count(x => x.Position == player.Position && x.ClubIsAvailableForPK) < 2).ToVisibility();
            }

            // Left wings, centres and right wings share one limit of two, so two marked centres
            // also turn the condition false for every wing.
            return (playerList.Count(x => (x.Position == EGamePlayerPosition.LW || x.Position == EGamePlayerPosition.C || x.Position == EGamePlayerPosition.RW) && x.ClubIsAvailableForPK) < 2).ToVisibility();
        }

        /// <summary>
        /// Skaters of every position share one count: the condition is true while fewer than five
        /// players on the list are marked for the shootout.
        /// </summary>
        public Visibility GetFormationSOControlsVisibility(List<GamePlayer> playerList, GamePlayer player)
        {
            if (player.Position == EGamePlayerPosition.G)
            {
                return Visibility.Collapsed;
            }

            return (playerList.Count(x => x.ClubIsAvailableForSO == true) < 5).ToVisibility();
        }

        /// <summary>
        /// Nothing changes when PriorPage reports no move; otherwise the button states are read
        /// from Pagging again before the rows are rebuilt.
        /// </summary>
        public void PriorPageButtonClickAction()
        {
            if (Pagging.PriorPage() == true)
            {
                PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
                NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;
                RefreshModel();
            }
        }

        /// <summary>
        /// Mirrors the prior page action, moving forward through Pagging instead.
        /// </summary>
        public void NextPageButtonClickAction()
        {
            if (Pagging.NextPage() == true)
            {
                PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
                NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;
                RefreshModel();
            }
        }

        #endregion
    }
}
