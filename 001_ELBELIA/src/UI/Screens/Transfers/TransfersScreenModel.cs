/*
 * Drives the transfers screen, which has three cascading selectors (nation, league, club) and two
 * trade tables: one lists the user's club and one lists the selected club. RefreshModel rebuilds
 * whichever selector lists its flags ask for, in nation, league, club order, restoring each
 * previous choice by Id. It then always rebuilds both trade tables, carrying over selected players
 * and draft picks, and finally recreates the menu. Each selection setter calls RefreshModel with
 * the flags for the lists below it. Inside a running refresh those calls return at once because of
 * the refresh lock, so within a pass the cascade is driven by the flags instead.
 */
using System.Collections.Generic;
using System.Linq;
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using MoreLinq;

namespace ELBELIA.UI
{
    public class TransfersScreenModel : BaseModel
    {
        #region Properties

        #region Control Properties
        private ToolbarModel _toolbarModel;
        public ToolbarModel ToolbarModel { get => _toolbarModel; set => SetField(ref _toolbarModel, value); }

        private UserBannerModel _bannerModel;
        public UserBannerModel BannerModel { get => _bannerModel; set => SetField(ref _bannerModel, value); }

        private TransfersScreen_MenuControlModel _menuControlModel;
        public TransfersScreen_MenuControlModel MenuControlModel { get => _menuControlModel; set => SetField(ref _menuControlModel, value); }

        private TransfersScreen_TradeTableControlModel _userTradeTableControlModel;
        public TransfersScreen_TradeTableControlModel UserTradeTableControlModel { get => _userTradeTableControlModel; set => SetField(ref _userTradeTableControlModel, value); }

        private TransfersScreen_TradeTableControlModel _computerTradeTableControlModel;
        public TransfersScreen_TradeTableControlModel ComputerTradeTableControlModel { get => _computerTradeTableControlModel; set => SetField(ref _computerTradeTableControlModel, value); }
        #endregion

        #region Custom Properties
        private SmartCollection<GameNation> _nationList;
        public SmartCollection<GameNation> NationList { get => _nationList; set => SetField(ref _nationList, value); }

        private GameNation _selectedNation;
        public GameNation SelectedNation
        {
            get => _selectedNation; set
            {
                SetField(ref _selectedNation, value);
                // Runs whether or not SetField reports a change, and refreshes leagues and clubs
                // for the new nation as well as the trade tables. For example, picking another
                // nation outside a World league rebuilds that nation's leagues. Since neither the
                // old league nor the user's league is in that list, the one with the highest
                // MaxQuality is chosen, and then its clubs are listed.
                RefreshModel(false, true, true);
            }
        }

        private SmartCollection<GameLeague> _leagueList;
        public SmartCollection<GameLeague> LeagueList { get => _leagueList; set => SetField(ref _leagueList, value); }

        private GameLeague _selectedLeague;
        public GameLeague SelectedLeague
        {
            get => _selectedLeague; set
            {
                SetField(ref _selectedLeague, value);
                // The third flag keeps its default of true, so a new league rebuilds the club list
                // as well as the trade tables.
                RefreshModel(false, false);
            }
        }

        private SmartCollection<GameClub> _clubList;
        public SmartCollection<GameClub> ClubList { get => _clubList; set => SetField(ref _clubList, value); }

        private GameClub _selectedClub;
        public GameClub SelectedClub
        {
            get => _selectedClub; set
            {
                SetField(ref _selectedClub, value);
                // No list is rebuilt here; only the trade tables and the menu are recreated for
                // the new club.
                RefreshModel(false, false, false);
            }
        }
        #endregion

        #endregion

        #region Constructors
        public TransfersScreenModel()
        {
            InitializeModel();
        }
        #endregion

        #region Model Methods
        public void InitializeModel()
        {
            if(IsInitializationLocked) return;
            LockInitialization();

            // The text is the localized word for all, wrapped in parentheses and lowercased.
            Language = new LanguageModel<string>($"({GameLanguageService.Get($"all")})".ToLower());
            ToolbarModel = new ToolbarModel();
            BannerModel = new UserBannerModel();
            BannerModel.TransfersButtonModel.IsEnabled = false;

            // Fills all three lists using the default flags; the initialization lock does not
            // block this, because RefreshModel checks the separate refresh lock.
            RefreshModel();

            UnlockInitialization();
        }

        public void RefreshModel(bool refreshNationList = true, bool refreshLeagueList = true, bool refreshClubList = true)
        {
            // Taking the lock first makes the selection setters called below return here
            // immediately, so a single pass never recurses.
            if(IsRefreshLocked) return;
            LockRefresh();

            if(refreshNationList)
            {
                // Kept so the same nation can be selected again by Id after the list is recreated.
                GameNation nation = SelectedNation;
                NationList = [];
                // When the user's league has a World schedule, only its nation is offered;
                // otherwise every nation from GetLeagueNationList is offered, sorted by current
                // name.
                if (GameDatabaseService.User.Club.League.Schedule == EGameLeagueSchedule.World)
                    NationList.Add(GameDatabaseService.User.Club.League.Nation);
                else
                    GameDatabaseService.GetLeagueNationList().OrderBy(x => x.CurrentName).ForEach(x => NationList.Add(x));
                GameNation newSelectedNation = NationList.FirstOrDefault(x => x.Id == nation?.Id);
                if (newSelectedNation == null)
                    newSelectedNation = NationList.First(x => x.Id == GameDatabaseService.User.Club.League.Nation.Id);
                SelectedNation = newSelectedNation;
            }

            if(refreshLeagueList)
            {
                GameLeague league = SelectedLeague;
                LeagueList = [];
                // A World-schedule user league is the only choice; otherwise the list holds the
                // selected nation's non-World leagues, highest MaxQuality first.
                if (GameDatabaseService.User.Club.League.Schedule == EGameLeagueSchedule.World)
                    LeagueList.Add(GameDatabaseService.User.Club.League);
                else
                    GameDatabaseService.GetLeagueList(SelectedNation).Where(x => x.Schedule != EGameLeagueSchedule.World).OrderByDescending(x => x.MaxQuality).ForEach(x => LeagueList.Add(x));
                // The fallbacks run in order: the previous league by Id, then the user's league,
                // then the top entry; with an empty list, First throws.
                GameLeague newSelectedLeague = LeagueList.FirstOrDefault(x => x.Id == league?.Id);
                if(newSelectedLeague == null)
                    newSelectedLeague = LeagueList.FirstOrDefault(x => x.Id == GameDatabaseService.User.Club.League.Id);
                newSelectedLeague ??= LeagueList.First();
                SelectedLeague = newSelectedLeague;
            }

            if (refreshClubList)
            {
                GameClub club = SelectedClub;
                ClubList = [];
                // Lists the clubs of the selected league for the current season, sorted by current
                // name.
                GameDatabaseService.GetClubList(SelectedLeague, GameDatabaseService.Constants.CurrentSeasonYear).OrderBy(x => x.CurrentName).ToList().ForEach(x => ClubList.Add(x));
                GameClub newSelectedClub = ClubList.FirstOrDefault(x => x.Id == club?.Id);
                // Falls back to the first club by name; FirstOrDefault returns null only on an
                // empty list, and in that case First then throws.
                newSelectedClub ??= ClubList.FirstOrDefault() ?? ClubList.First();
                SelectedClub = newSelectedClub;
            }

            #region Reconstruct Trade Tables

            //get the selected player and draft pick objects in user trade table before rebuilding the user trade table
            List<GamePlayer> userTradeTable_SelectedPlayers = UserTradeTableControlModel?.PlayerItemControlModelCollection?.Where(x => x.IsSelected)?.Select(x => x.Player)?.ToList() ?? [];
            List<GameDraftPick> userTradeTable_SelectedDraftPicks = UserTradeTableControlModel?.DraftPickItemControlModelCollection?.Where(x => x.IsSelected)?.Select(x => x.DraftPick)?.ToList() ?? [];

            //get the selected player and draft pick objects in computer trade table before rebuilding the computer trade table
            List<GamePlayer> computerTradeTable_SelectedPlayers = ComputerTradeTableControlModel?.PlayerItemControlModelCollection?.Where(x => x.IsSelected)?.Select(x => x.Player)?.ToList() ?? [];
            List<GameDraftPick> computerTradeTable_SelectedDraftPicks = ComputerTradeTableControlModel?.DraftPickItemControlModelCollection?.Where(x => x.IsSelected)?.Select(x => x.DraftPick)?.ToList() ?? [];
            
            //get the player and draft pick objects to show in the user trade table
            List<GamePlayer> userTradeTable_Players = GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true).OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();
            List<GameDraftPick> userTradeTable_DraftPicks = GameDatabaseService.GetDraftPickList(GameDatabaseService.User.Club);

            //build the user trade table
            UserTradeTableControlModel = new TransfersScreen_TradeTableControlModel(this, userTradeTable_Players, userTradeTable_DraftPicks);
            // Selections are matched by Id against the new table, and items no longer listed, such
            // as players of a previously chosen club, are dropped without notice.
            userTradeTable_SelectedPlayers.ForEach(leftPlayer => { TransfersScreen_TradeTableControl_PlayerItemControlModel item = UserTradeTableControlModel?.PlayerItemControlModelCollection.FirstOrDefault(x => x.Player.Id == leftPlayer.Id); if (item != null) item.IsSelected = true; });
            userTradeTable_SelectedDraftPicks.ForEach(leftDraftPick => { TransfersScreen_TradeTableControl_DraftPickItemControlModel item = UserTradeTableControlModel?.DraftPickItemControlModelCollection.FirstOrDefault(x => x.DraftPick.Id == leftDraftPick.Id); if (item != null) item.IsSelected = true; });

            //get the player and draft pick objects to show in the computer trade table
            List<GamePlayer> computerTradeTable_Players = GameDatabaseService.GetActiveContractPlayerList(SelectedClub, true).OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();
            List<GameDraftPick> computerTradeTable_DraftPicks = GameDatabaseService.GetDraftPickList(SelectedClub);

            //build the computer trade table
            ComputerTradeTableControlModel = new TransfersScreen_TradeTableControlModel(this, computerTradeTable_Players, computerTradeTable_DraftPicks);
            computerTradeTable_SelectedPlayers.ForEach(rightPlayer => { TransfersScreen_TradeTableControl_PlayerItemControlModel item = ComputerTradeTableControlModel?.PlayerItemControlModelCollection.FirstOrDefault(x => x.Player.Id == rightPlayer.Id); if (item != null) item.IsSelected = true; });
            computerTradeTable_SelectedDraftPicks.ForEach(rightDraftPick => { TransfersScreen_TradeTableControl_DraftPickItemControlModel item = ComputerTradeTableControlModel?.DraftPickItemControlModelCollection.FirstOrDefault(x => x.DraftPick.Id == rightDraftPick.Id); if (item != null) item.IsSelected = true; });

            #endregion

            // Recreated on every refresh, after both trade tables and their restored selections
            // are in place.
            MenuControlModel = new TransfersScreen_MenuControlModel(this);

            UnlockRefresh();
        }
        #endregion
    }
}
