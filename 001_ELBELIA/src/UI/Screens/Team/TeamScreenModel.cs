/*
 * A view model for a team screen whose content is chosen by the screen mode: the user's club
 * roster (active or passive), another club's roster, a nation's roster, the draft, or a player
 * search. Each constructor stores the mode, plus a nation or club where one is given, and then
 * calls InitializeModel. InitializeModel builds the localized labels, the banner and every
 * sub-control model; each sub-control gets real data only in the modes it serves and an empty
 * default otherwise. The player list comes from GetPlayerList by mode, except in Search mode,
 * where RefreshSearchOptions fills the filter lists and GetSearchPlayerList supplies the list.
 * SearchButtonClickAction reruns that search with whatever filters are currently set.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
    public class TeamScreenModel : BaseModel
    {
        #region Properties

        /// <summary>
        /// Set once by a constructor before InitializeModel runs; almost every step of
        /// InitializeModel and GetPlayerList branches on it.
        /// </summary>
        private ETeamScreenMode _screenMode;
        public ETeamScreenMode ScreenMode { get { return _screenMode; } set { SetField(ref _screenMode, value); } }

        /// <summary>
        /// Set only by the nation constructor. RosterNation mode reads its name for the title, its
        /// nominated players and its matches, so that mode needs it non-null.
        /// </summary>
        private GameNation _nation;
        public GameNation Nation { get { return _nation; } set { SetField(ref _nation, value); } }

        /// <summary>
        /// Set only by the club constructor. RosterClub mode reads its name, league, matches and
        /// contract players, so that mode needs it non-null.
        /// </summary>
        private GameClub _club;
        public GameClub Club { get { return _club; } set { SetField(ref _club, value); } }

        private ToolbarModel _toolbarModel;
        public ToolbarModel ToolbarModel { get { return _toolbarModel; } set { SetField(ref _toolbarModel, value); } }

        private UserBannerModel _bannerModel;
        public UserBannerModel BannerModel { get { return _bannerModel; } set { SetField(ref _bannerModel, value); } }

        private TeamScreen_ClubAndLeagueControlModel _clubAndLeagueControlModel;
        public TeamScreen_ClubAndLeagueControlModel ClubAndLeagueControlModel { get { return _clubAndLeagueControlModel; } set { SetField(ref _clubAndLeagueControlModel, value); } }

        private TeamScreen_UserRosterMenuControlModel _userRosterMenuControlModel;
        public TeamScreen_UserRosterMenuControlModel UserRosterMenuControlModel { get { return _userRosterMenuControlModel; } set { SetField(ref _userRosterMenuControlModel, value); } }

        private TeamScreen_UserFormationsMenuControlModel _userFormationsMenuControlModel;
        public TeamScreen_UserFormationsMenuControlModel UserFormationsMenuControlModel { get { return _userFormationsMenuControlModel; } set { SetField(ref _userFormationsMenuControlModel, value); } }

        private TeamScreen_UserFormationsCheckControlModel _userFormationsCheckControlModel;
        public TeamScreen_UserFormationsCheckControlModel UserFormationsCheckControlModel { get { return _userFormationsCheckControlModel; } set { SetField(ref _userFormationsCheckControlModel, value); } }

        private TeamScreen_UserNextMatchControlModel _userNextMatchControlModel;
        public TeamScreen_UserNextMatchControlModel UserNextMatchControlModel { get { return _userNextMatchControlModel; } set { SetField(ref _userNextMatchControlModel, value); } }

        private TeamScreen_ClubMatchesControlModel _clubMatchesControlModel;
        public TeamScreen_ClubMatchesControlModel ClubMatchesControlModel { get { return _clubMatchesControlModel; } set { SetField(ref _clubMatchesControlModel, value); } }

        private TeamScreen_NationMatchesControlModel _nationMatchesControlModel;
        public TeamScreen_NationMatchesControlModel NationMatchesControlModel { get { return _nationMatchesControlModel; } set { SetField(ref _nationMatchesControlModel, value); } }

        private TeamScreen_PotentialGroupsControlModel _potentialGroupsControlModel;
        public TeamScreen_PotentialGroupsControlModel PotentialGroupsControlModel { get { return _potentialGroupsControlModel; } set { SetField(ref _potentialGroupsControlModel, value); } }

        private TeamScreen_DraftMenuControlModel _draftMenuControlModel;
        public TeamScreen_DraftMenuControlModel DraftMenuControlModel { get { return _draftMenuControlModel; } set { SetField(ref _draftMenuControlModel, value); } }

        private TeamScreen_DraftPicksControlModel _draftPicksControlModel;
        public TeamScreen_DraftPicksControlModel DraftPicksControlModel { get { return _draftPicksControlModel; } set { SetField(ref _draftPicksControlModel, value); } }

        private TeamScreen_PlayersControlModel _playersControlModel;
        public TeamScreen_PlayersControlModel PlayersControlModel { get { return _playersControlModel; } set { SetField(ref _playersControlModel, value); } }

        #endregion

        #region Search Properties

        /// <summary>
        /// Visible only in Search mode; set in InitializeModel.
        /// </summary>
        private Visibility _searchControlsVisibility;
        public Visibility SearchControlsVisibility { get { return _searchControlsVisibility; } set { SetField(ref _searchControlsVisibility, value); } }

        /// <summary>
        /// Name and surname filters are passed to the filtered player query as typed, without
        /// trimming or checks here.
        /// </summary>
        private string _playerName;
        public string PlayerName { get { return _playerName; } set { SetField(ref _playerName, value); } }

        private string _playerSurname;
        public string PlayerSurname { get { return _playerSurname; } set { SetField(ref _playerSurname, value); } }

        /// <summary>
        /// Its first entry is a nation with a null Id, which RefreshSearchOptions selects when no
        /// earlier choice matches.
        /// </summary>
        private SmartCollection<GameNation> _nationList;
        public SmartCollection<GameNation> NationList { get { return _nationList; } set { SetField(ref _nationList, value); } }

        private GameNation _selectedNation;
        public GameNation SelectedNation { get { return _selectedNation; } set { SetField(ref _selectedNation, value); } }

        /// <summary>
        /// Holds a null-Id placeholder first, then leagues by MaxQuality, highest first.
        /// </summary>
        private SmartCollection<GameLeague> _leagueList;
        public SmartCollection<GameLeague> LeagueList { get { return _leagueList; } set { SetField(ref _leagueList, value); } }

        private GameLeague _selectedLeague;
        public GameLeague SelectedLeague { get { return _selectedLeague; } set { SetField(ref _selectedLeague, value); } }

        /// <summary>
        /// Null bounds are passed on as null to the filtered query, which handles them itself.
        /// </summary>
        private int? _ageFrom;
        public int? AgeFrom { get { return _ageFrom; } set { SetField(ref _ageFrom, value); } }

        private int? _ageTo;
        public int? AgeTo { get { return _ageTo; } set { SetField(ref _ageTo, value); } }

        private int? _qualityFrom;
        public int? QualityFrom { get { return _qualityFrom; } set { SetField(ref _qualityFrom, value); } }

        private int? _qualityTo;
        public int? QualityTo { get { return _qualityTo; } set { SetField(ref _qualityTo, value); } }

        /// <summary>
        /// The first entry is built without a position and is the default selection.
        /// </summary>
        private SmartCollection<GamePlayerPositionWithText> _positionList;
        public SmartCollection<GamePlayerPositionWithText> PositionList { get { return _positionList; } set { SetField(ref _positionList, value); } }

        private GamePlayerPositionWithText _selectedPosition;
        public GamePlayerPositionWithText SelectedPosition { get { return _selectedPosition; } set { SetField(ref _selectedPosition, value); } }

        /// <summary>
        /// Holds the contract years -1 through 5; -1 comes first and is the default.
        /// </summary>
        private SmartCollection<GameContractYearWithText> _contractYearList;
        public SmartCollection<GameContractYearWithText> ContractYearList { get { return _contractYearList; } set { SetField(ref _contractYearList, value); } }

        private GameContractYearWithText _selectedContractYear;
        public GameContractYearWithText SelectedContractYear { get { return _selectedContractYear; } set { SetField(ref _selectedContractYear, value); } }

        /// <summary>
        /// Kept as text and passed to the query unparsed.
        /// </summary>
        private string _draftYear;
        public string DraftYear { get { return _draftYear; } set { SetField(ref _draftYear, value); } }

        /// <summary>
        /// A null-Id placeholder first, then the clubs of the league found by the NHL schedule.
        /// </summary>
        private SmartCollection<GameClub> _rightsOwnerClubList;
        public SmartCollection<GameClub> RightsOwnerClubList { get { return _rightsOwnerClubList; } set { SetField(ref _rightsOwnerClubList, value); } }

        private GameClub _selectedRightsOwnerClub;
        public GameClub SelectedRightsOwnerClub { get { return _selectedRightsOwnerClub; } set { SetField(ref _selectedRightsOwnerClub, value); } }

        /// <summary>
        /// Quality is first and so the default, the same value GetSearchPlayerList falls back to.
        /// </summary>
        private SmartCollection<GamePlayerOrderingPropertyOptionWithText> _orderingPropertyList;
        public SmartCollection<GamePlayerOrderingPropertyOptionWithText> OrderingPropertyList { get { return _orderingPropertyList; } set { SetField(ref _orderingPropertyList, value); } }

        private GamePlayerOrderingPropertyOptionWithText _selectedOrderingProperty;
        public GamePlayerOrderingPropertyOptionWithText SelectedOrderingProperty { get { return _selectedOrderingProperty; } set { SetField(ref _selectedOrderingProperty, value); } }

        /// <summary>
        /// DESC is first and so the default, matching GetSearchPlayerList's fallback.
        /// </summary>
        private SmartCollection<GamePlayerOrderingWayOptionWithText> _orderingWayList;
        public SmartCollection<GamePlayerOrderingWayOptionWithText> OrderingWayList { get { return _orderingWayList; } set { SetField(ref _orderingWayList, value); } }

        private GamePlayerOrderingWayOptionWithText _selectedOrderingWay;
        public GamePlayerOrderingWayOptionWithText SelectedOrderingWay { get { return _selectedOrderingWay; } set { SetField(ref _selectedOrderingWay, value); } }

        private ButtonModel _searchButtonModel;
        public ButtonModel SearchButtonModel { get { return _searchButtonModel; } set { SetField(ref _searchButtonModel, value); } }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Nation and Club null, so it fits only modes that don't read them: Search, Draft
        /// and the two user-roster modes.
        /// </summary>
        public TeamScreenModel(ETeamScreenMode screenMode)
            : base()
        {
            ScreenMode = screenMode;
            InitializeModel();
        }

        /// <summary>
        /// For RosterNation: Nation must be set before InitializeModel, because the title already
        /// reads Nation.CurrentName.
        /// </summary>
        public TeamScreenModel(ETeamScreenMode screenMode, GameNation nation)
            : base()
        {
            ScreenMode = screenMode;
            Nation = nation;
            InitializeModel();
        }

        /// <summary>
        /// For RosterClub: Club must be set before InitializeModel, because the title, league and
        /// match data all read it.
        /// </summary>
        public TeamScreenModel(ETeamScreenMode screenMode, GameClub club)
            : base()
        {
            ScreenMode = screenMode;
            Club = club;
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the whole screen in one pass. Sub-controls that need the player list come after
        /// GetPlayerList, and search options are set before the search list is fetched. While the
        /// initialization lock is held, a further call returns at once without rebuilding.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            // Both user-club modes count as the user roster: they share the roster menu and the
            // disabled Roster banner button.
            var isUserRoster = ScreenMode == ETeamScreenMode.RosterUserClubActive || ScreenMode == ETeamScreenMode.RosterUserClubPasive;
            // Search and Draft get localized titles, and the nation and club modes get the
            // entity's current name. Every other mode, including both user-roster modes, gets the
            // "roster" text.
            var title = ScreenMode == ETeamScreenMode.Search ? GameLanguageService.Get("search") :
                        ScreenMode == ETeamScreenMode.Draft ? GameLanguageService.Get("draft") :
                        ScreenMode == ETeamScreenMode.RosterNation ? Nation.CurrentName :
                        ScreenMode == ETeamScreenMode.RosterClub ? Club.CurrentName :
                        GameLanguageService.Get("roster");

            // The title comes first, followed by the labels for the search filters and columns.
            Language = new LanguageModel<string>(
                title,
                GameLanguageService.Get("name"),
                GameLanguageService.Get("surname"),
                GameLanguageService.Get("nation"),
                GameLanguageService.Get("league"),
                GameLanguageService.Get("age"),
                GameLanguageService.Get("quality"),
                GameLanguageService.Get("position-short"),
                GameLanguageService.Get("contract"),
                GameLanguageService.Get("draft"),
                GameLanguageService.Get("rights_owner"));

            ToolbarModel = new ToolbarModel();
            BannerModel = new UserBannerModel();
            // Disables the banner button that leads to the current mode. RosterNation and
            // RosterClub leave all three buttons enabled.
            if (ScreenMode == ETeamScreenMode.Search)
            {
                BannerModel.SearchButtonModel.IsEnabled = false;
            }
            else if (ScreenMode == ETeamScreenMode.Draft)
            {
                BannerModel.DraftButtonModel.IsEnabled = false;
            }
            else if (isUserRoster)
            {
                BannerModel.RosterButtonModel.IsEnabled = false;
            }

            // The current season drives the statistics, the club and nation match lists and the
            // draft picks below.
            var seasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
            // Fetched before the sub-controls because the formations check and the potential
            // groups are built from it. In Search mode it is an empty list that is replaced
            // further down.
            var playerList = GetPlayerList();

            // Club and league
            ClubAndLeagueControlModel = ScreenMode == ETeamScreenMode.RosterClub
                ? new TeamScreen_ClubAndLeagueControlModel(Club.League, Club)
                : new TeamScreen_ClubAndLeagueControlModel();

            // User roster
            UserRosterMenuControlModel = isUserRoster
                ? new TeamScreen_UserRosterMenuControlModel(ScreenMode)
                : new TeamScreen_UserRosterMenuControlModel();
            // The formations menu is visible only on the active user roster.
            UserFormationsMenuControlModel = new TeamScreen_UserFormationsMenuControlModel((ScreenMode == ETeamScreenMode.RosterUserClubActive).ToVisibility());
            // Only the active roster gets the formations check with the players; the other modes
            // get the empty form.
            UserFormationsCheckControlModel = ScreenMode == ETeamScreenMode.RosterUserClubActive
                ? new TeamScreen_UserFormationsCheckControlModel(playerList)
                : new TeamScreen_UserFormationsCheckControlModel();

            // Only the active user roster asks for the next match. If none is found, the control
            // falls back to its empty constructor, and the league standings are fetched only in
            // that case.
            var userNextMatch = ScreenMode == ETeamScreenMode.RosterUserClubActive ? GameDatabaseService.GetUserClubNextMatch() : null;
            // The standings are those of the user club's league for the current season, ordered
            // with all five flags false.
            UserNextMatchControlModel = userNextMatch != null
                ? new TeamScreen_UserNextMatchControlModel(userNextMatch, GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(GameDatabaseService.User.Club.League, seasonYear), false, false, false, false, false))
                : new TeamScreen_UserNextMatchControlModel();

            // The passive user roster is the only mode that shows potential groups for its player
            // list.
            PotentialGroupsControlModel = ScreenMode == ETeamScreenMode.RosterUserClubPasive
                ? new TeamScreen_PotentialGroupsControlModel(playerList)
                : new TeamScreen_PotentialGroupsControlModel();

            // Other club
            ClubMatchesControlModel = ScreenMode == ETeamScreenMode.RosterClub
                ? new TeamScreen_ClubMatchesControlModel(Club, GameDatabaseService.GetClubMatchList(Club, seasonYear, false).Take(10).ToList(), GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(Club.League, seasonYear), false, false, false, false, false))
                : new TeamScreen_ClubMatchesControlModel();

            // Nation
            NationMatchesControlModel = ScreenMode == ETeamScreenMode.RosterNation
                ? new TeamScreen_NationMatchesControlModel(Nation, GameDatabaseService.GetNationMatchList(seasonYear, Nation, false).Take(10).ToList(), GameDatabaseService.GetNationStatisticsList(seasonYear))
                : new TeamScreen_NationMatchesControlModel();

            // Draft (the picks' order is set once, when the draft day's draft opens)
            if (ScreenMode == ETeamScreenMode.Draft && GameDatabaseService.Constants.IsDraftDay)
            {
                // Runs only when Draft mode opens on a draft day. It comes before GetDraftPickList
                // below, so the picks control is built after the positions are set.
                GameDraftService.SetDraftPicksPosition();
            }
            // The draft menu is visible only in Draft mode.
            DraftMenuControlModel = new TeamScreen_DraftMenuControlModel((ScreenMode == ETeamScreenMode.Draft).ToVisibility());
            // Draft mode lists the current season's draft picks.
            DraftPicksControlModel = ScreenMode == ETeamScreenMode.Draft
                ? new TeamScreen_DraftPicksControlModel(GameDatabaseService.GetDraftPickList(seasonYear))
                : new TeamScreen_DraftPicksControlModel();

            // Search
            SearchControlsVisibility = (ScreenMode == ETeamScreenMode.Search).ToVisibility();
            // RefreshSearchOptions must run first, because GetSearchPlayerList reads the
            // selections it sets. On the first build those selections fall back to the first entry
            // of each list.
            if (ScreenMode == ETeamScreenMode.Search)
            {
                RefreshSearchOptions();
                // The search result becomes the player list. The players control built next
                // receives true as its last argument only in Search and Draft modes, and
                // RosterClub alone also gets the club.
                playerList = GetSearchPlayerList();
            }

            // Players
            PlayersControlModel = ScreenMode == ETeamScreenMode.RosterClub
                ? new TeamScreen_PlayersControlModel(this, ScreenMode, Club, playerList, false)
                : new TeamScreen_PlayersControlModel(this, ScreenMode, playerList, ScreenMode == ETeamScreenMode.Search || ScreenMode == ETeamScreenMode.Draft);

            // Releases the lock taken at the start, so a later call can rebuild the screen.
            UnlockInitialization();
        }

        /// <summary>
        /// Picks the source list by mode. Both contract-and-current lists keep the service's order,
        /// while the passive, nation and draft lists are sorted here. Search and any mode not
        /// listed get an empty list.
        /// </summary>
        private List<GamePlayer> GetPlayerList()
        {
            switch (ScreenMode)
            {
                case ETeamScreenMode.RosterUserClubActive:
                    return GameDatabaseService.GetActiveContractAndCurrentPlayerList(GameDatabaseService.User.Club, true);

                case ETeamScreenMode.RosterUserClubPasive:
                    // Ordered by the position enum's order, then by highest quality first within
                    // each position.
                    return GameDatabaseService.GetPassiveUserClubPlayerList().OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();

                case ETeamScreenMode.RosterClub:
                    return GameDatabaseService.GetActiveContractAndCurrentPlayerList(Club, true);

                case ETeamScreenMode.RosterNation:
                    // Sorted the same way as the passive roster: by position, then by quality
                    // descending.
                    return GameDatabaseService.GetNominatedPlayerList(Nation).OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();

                case ETeamScreenMode.Draft:
                    // The players born in the draft year: those drafted this season and those the engine's draft can still pick.
                    var seasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
                    // The second filter keeps players drafted this season, plus undrafted ones
                    // (DraftSeasonYear 0) who have no contract club or whose club plays outside an
                    // NHL-schedule league. OrderBy on a bool puts players with no DraftClub
                    // (false) before drafted ones (true). Example: an undrafted player lists
                    // before the pick with DraftPosition 1, and two players with the same
                    // DraftPosition are ordered by the higher DraftScore.
                    return GameDatabaseService.GetActiveOrPassiveDraftPlayerList()
                        .Where(x => x.BirthDate.Year == GameDraftService.GetDraftYear())
                        .Where(x => x.DraftSeasonYear == seasonYear || (x.DraftSeasonYear == 0 && (x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)))
                        .OrderBy(x => x.DraftClub != null)
                        .ThenBy(x => x.DraftPosition)
                        .ThenByDescending(x => x.DraftScore)
                        .ToList();

                default:
                    // Search mode lands here; InitializeModel replaces this empty list with the
                    // search result.
                    return new List<GamePlayer>();
            }
        }

        /// <summary>
        /// Rebuilds every filter list while keeping the user's earlier choices. Each block saves
        /// the current selection, recreates the list and reselects the entry with the same key,
        /// falling back to the list's first entry. It ends by recreating the search button.
        /// </summary>
        private void RefreshSearchOptions()
        {
            GameNation nation = SelectedNation;
            // A placeholder nation with a null Id heads the list and is the fallback selection.
            NationList = new SmartCollection<GameNation>() { new GameNation() { Id = null } };
            GameDatabaseService.GetPlayerNationList().OrderBy(x => x.CurrentName).ForEach(x => NationList.Add(x));
            // On the first call, nation is null, so nation?.Id is null and matches the
            // placeholder's null Id, which is then selected. Otherwise the match is by Id, because
            // the list holds newly fetched objects.
            SelectedNation = NationList.FirstOrDefault(x => x.Id == nation?.Id) ?? NationList.First();

            GameLeague league = SelectedLeague;
            LeagueList = new SmartCollection<GameLeague>() { new GameLeague() { Id = null } };
            // Leagues come in descending MaxQuality order after the null-Id placeholder.
            GameDatabaseService.GetLeagueList().OrderByDescending(x => x.MaxQuality).ForEach(x => LeagueList.Add(x));
            SelectedLeague = LeagueList.FirstOrDefault(x => x.Id == league?.Id) ?? LeagueList.First();

            GamePlayerPositionWithText position = SelectedPosition;
            // The first entry has no position and is the fallback.
            PositionList = new SmartCollection<GamePlayerPositionWithText>()
            {
                new GamePlayerPositionWithText(),
                new GamePlayerPositionWithText(EGamePlayerPosition.G),
                new GamePlayerPositionWithText(EGamePlayerPosition.D),
                new GamePlayerPositionWithText(EGamePlayerPosition.LW),
                new GamePlayerPositionWithText(EGamePlayerPosition.C),
                new GamePlayerPositionWithText(EGamePlayerPosition.RW)
            };
            // Matching is by the Position value, because the entries are new objects on every
            // refresh.
            SelectedPosition = PositionList.FirstOrDefault(x => x.Position == position?.Position) ?? PositionList.First();

            GameContractYearWithText contractYear = SelectedContractYear;
            ContractYearList = new SmartCollection<GameContractYearWithText>();
            // Range(-1, 7) yields seven values, -1 through 5. The -1 entry comes first and is the
            // same value GetSearchPlayerList uses when no year is selected.
            Enumerable.Range(-1, 7).ForEach(x => ContractYearList.Add(new GameContractYearWithText(x)));
            SelectedContractYear = ContractYearList.FirstOrDefault(x => x.Year == contractYear?.Year) ?? ContractYearList.First();

            GameClub rightsOwnerClub = SelectedRightsOwnerClub;
            RightsOwnerClubList = new SmartCollection<GameClub>() { new GameClub() { Id = null } };
            // The rights owners are the clubs of the league looked up by the NHL schedule, sorted
            // by name, after a null-Id placeholder.
            GameDatabaseService.GetClubList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL)).OrderBy(x => x.CurrentName).ForEach(x => RightsOwnerClubList.Add(x));
            SelectedRightsOwnerClub = RightsOwnerClubList.FirstOrDefault(x => x.Id == rightsOwnerClub?.Id) ?? RightsOwnerClubList.First();

            GamePlayerOrderingPropertyOptionWithText orderingProperty = SelectedOrderingProperty;
            OrderingPropertyList = new SmartCollection<GamePlayerOrderingPropertyOptionWithText>()
            {
                new GamePlayerOrderingPropertyOptionWithText(EGamePlayerOrderingPropertyOption.Quality),
                new GamePlayerOrderingPropertyOptionWithText(EGamePlayerOrderingPropertyOption.Wage),
                new GamePlayerOrderingPropertyOptionWithText(EGamePlayerOrderingPropertyOption.Value),
                new GamePlayerOrderingPropertyOptionWithText(EGamePlayerOrderingPropertyOption.DraftPosition)
            };
            // Quality is the fallback as the list's first entry.
            SelectedOrderingProperty = OrderingPropertyList.FirstOrDefault(x => x.OrderingOption == orderingProperty?.OrderingOption) ?? OrderingPropertyList.First();

            GamePlayerOrderingWayOptionWithText orderingWay = SelectedOrderingWay;
            OrderingWayList = new SmartCollection<GamePlayerOrderingWayOptionWithText>()
            {
                new GamePlayerOrderingWayOptionWithText(EGamePlayerOrderingWayOption.DESC),
                new GamePlayerOrderingWayOptionWithText(EGamePlayerOrderingWayOption.ASC)
            };
            // DESC is the fallback as the list's first entry.
            SelectedOrderingWay = OrderingWayList.FirstOrDefault(x => x.OrderingOption == orderingWay?.OrderingOption) ?? OrderingWayList.First();

            // Recreated on every refresh with the primary-action brushes and the localized
            // "search" text.
            SearchButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("search"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };
        }

        /// <summary>
        /// Reads the current filter selections and passes them, together with the user club's
        /// scouting percentage, to the filtered active-player query.
        /// </summary>
        private List<GamePlayer> GetSearchPlayerList()
        {
            var scoutingFacility = GameDatabaseService.User.Club.Facilities.FirstOrDefault(x => x.Type == EGameFacility.Scouting);
            // The facility level times the facility percents, or 0 without a scouting facility.
            // Example: level 2 with 5 percents gives 10.
            var scoutingPercents = (scoutingFacility?.Level ?? 0) * GameFacilityService.GetFacilityPercents(EGameFacility.Scouting);

            // The null fallbacks match the entries that RefreshSearchOptions selects by default:
            // contract year -1, Quality ordering and DESC.
            return GameDatabaseService.GetActivePlayerListFiltered(
                scoutingPercents,
                PlayerName,
                PlayerSurname,
                SelectedNation,
                SelectedLeague,
                AgeFrom,
                AgeTo,
                QualityFrom,
                QualityTo,
                SelectedPosition?.Position,
                SelectedContractYear?.Year ?? -1,
                DraftYear,
                SelectedRightsOwnerClub,
                SelectedOrderingProperty?.OrderingOption ?? EGamePlayerOrderingPropertyOption.Quality,
                SelectedOrderingWay?.OrderingOption ?? EGamePlayerOrderingWayOption.DESC);
        }

        /// <summary>
        /// Builds a new players control from a fresh search with the current filters, passing true
        /// as its last flag, as InitializeModel does in Search mode.
        /// </summary>
        public void SearchButtonClickAction()
        {
            PlayersControlModel = new TeamScreen_PlayersControlModel(this, ScreenMode, GetSearchPlayerList(), true);
        }

        #endregion
    }
}
