/*
 * Builds a statistics screen in which five filter lists (nation, league, season, club, phase)
 * select a player statistics query. The result is split into attackers, defenders and goalies,
 * each shown as one leader plus a table of the next ranked. RefreshModel rebuilds the lists named
 * by its flags and then recomputes all three groups. Each filter setter calls it with flags for
 * only the lists that depend on that filter. Initialization and refresh are wrapped in base-model
 * locks that make a call return early while the lock is held.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using MoreLinq;
using System.Linq;
using System.Windows;
using static ELBELIA.RT.Database.GameDatabaseService;

namespace ELBELIA.UI
{
    public class StatisticsScreenModel : BaseModel
    {
        private ToolbarModel _toolbarModel;
        public ToolbarModel ToolbarModel { get { return _toolbarModel; } set { SetField(ref _toolbarModel, value); } }

        private UserBannerModel _bannerModel;
        public UserBannerModel BannerModel { get { return _bannerModel; } set { SetField(ref _bannerModel, value); } }

        private StatisticsScreen_TopControlModel _topAttackerControlModel;
        public StatisticsScreen_TopControlModel TopAttackerControlModel { get { return _topAttackerControlModel; } set { SetField(ref _topAttackerControlModel, value); } }

        private StatisticsScreen_TableControlModel _allAttackersControlModel;
        public StatisticsScreen_TableControlModel AllAttackersControlModel { get { return _allAttackersControlModel; } set { SetField(ref _allAttackersControlModel, value); } }

        private StatisticsScreen_TopControlModel _topDefenderControlModel;
        public StatisticsScreen_TopControlModel TopDefenderControlModel { get { return _topDefenderControlModel; } set { SetField(ref _topDefenderControlModel, value); } }

        private StatisticsScreen_TableControlModel _allDefendersControlModel;
        public StatisticsScreen_TableControlModel AllDefendersControlModel { get { return _allDefendersControlModel; } set { SetField(ref _allDefendersControlModel, value); } }

        private StatisticsScreen_TopControlModel _topGoalieControlModel;
        public StatisticsScreen_TopControlModel TopGoalieControlModel { get { return _topGoalieControlModel; } set { SetField(ref _topGoalieControlModel, value); } }

        private StatisticsScreen_TableControlModel _allGoaliesControlModel;
        public StatisticsScreen_TableControlModel AllGoaliesControlModel { get { return _allGoaliesControlModel; } set { SetField(ref _allGoaliesControlModel, value); } }

        private SmartCollection<GameNation> _nationList;
        public SmartCollection<GameNation> NationList { get { return _nationList; } set { SetField(ref _nationList, value); } }

        private GameNation _selectedNation;
        /// <summary>
        /// A nation change rebuilds the league and club lists; the season and phase lists do not
        /// depend on the nation and are kept.
        /// </summary>
        public GameNation SelectedNation { get { return _selectedNation; } set { SetField(ref _selectedNation, value); RefreshModel(false, true, false, true, false); } }

        private SmartCollection<GameLeague> _leagueList;
        public SmartCollection<GameLeague> LeagueList { get { return _leagueList; } set { SetField(ref _leagueList, value); } }

        private GameLeague _selectedLeague;
        /// <summary>
        /// A league or season change only alters which clubs can be picked, so the club list is the
        /// only list rebuilt before the statistics.
        /// </summary>
        public GameLeague SelectedLeague { get { return _selectedLeague; } set { SetField(ref _selectedLeague, value); RefreshModel(false, false, false, true, false); } }

        private SmartCollection<GameSeasonWithText> _seasonList;
        public SmartCollection<GameSeasonWithText> SeasonList { get { return _seasonList; } set { SetField(ref _seasonList, value); } }

        private GameSeasonWithText _selectedSeason;
        public GameSeasonWithText SelectedSeason { get { return _selectedSeason; } set { SetField(ref _selectedSeason, value); RefreshModel(false, false, false, true, false); } }

        private SmartCollection<GameClub> _clubList;
        public SmartCollection<GameClub> ClubList { get { return _clubList; } set { SetField(ref _clubList, value); } }

        private GameClub _selectedClub;
        /// <summary>
        /// Club and phase only filter or rank the statistics, so every list is kept and only the
        /// three groups are recomputed.
        /// </summary>
        public GameClub SelectedClub { get { return _selectedClub; } set { SetField(ref _selectedClub, value); RefreshModel(false, false, false, false, false); } }

        private SmartCollection<GamePhaseWithText> _phaseList;
        public SmartCollection<GamePhaseWithText> PhaseList { get { return _phaseList; } set { SetField(ref _phaseList, value); } }

        private GamePhaseWithText _selectedPhase;
        public GamePhaseWithText SelectedPhase { get { return _selectedPhase; } set { SetField(ref _selectedPhase, value); RefreshModel(false, false, false, false, false); } }

        public StatisticsScreenModel()
            : base()
        {
            InitializeModel();
        }

        public void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("all"));

            ToolbarModel = new ToolbarModel();
            BannerModel = new UserBannerModel();
            BannerModel.StatisticsButtonModel.IsEnabled = false;

            RefreshModel();

            UnlockInitialization();
        }

        /// <summary>
        /// With the default flags every list is rebuilt, as InitializeModel does. Lists are rebuilt
        /// top-down because each later list reads the selection just made above it: leagues need
        /// the nation, and clubs need the league and season.
        /// </summary>
        public void RefreshModel(bool refreshNationList = true, bool refreshLeagueList = true, bool refreshSeasonList = true, bool refreshClubList = true, bool refreshPhaseList = true)
        {
            // The lock also stops the Selected* assignments below from starting nested refreshes
            // through their setters.
            if (IsRefreshLocked) { return; }
            LockRefresh();

            if (refreshNationList)
            {
                // The old selection is saved before the list is replaced, so the same nation can
                // be found again by Id.
                GameNation nation = SelectedNation;
                NationList = new SmartCollection<GameNation>();
                GetLeagueNationList().OrderBy(x => x.CurrentName).ForEach(x => NationList.Add(x));
                // With no earlier match, the user club's nation is chosen; First throws if that
                // nation is not in the list.
                SelectedNation = NationList.FirstOrDefault(x => x.Id == nation?.Id) ?? NationList.First(x => x.Id == User.Club.League.Nation.Id);
            }

            if (refreshLeagueList)
            {
                GameLeague league = SelectedLeague;
                LeagueList = new SmartCollection<GameLeague>();
                GetLeagueList(SelectedNation).OrderByDescending(x => x.MaxQuality).ForEach(x => LeagueList.Add(x));
                // Leagues are ordered by MaxQuality descending. The fallback order is the previous
                // league, then the user's league, then the first entry; First throws if the nation
                // has no leagues.
                SelectedLeague = LeagueList.FirstOrDefault(x => x.Id == league?.Id) ?? LeagueList.FirstOrDefault(x => x.Id == User.Club.League.Id) ?? LeagueList.First();
            }

            if (refreshSeasonList)
            {
                GameSeasonWithText season = SelectedSeason;
                SeasonList = new SmartCollection<GameSeasonWithText>();
                GetSeasonList().ForEach(x => SeasonList.Add(x));
                SelectedSeason = SeasonList.FirstOrDefault(x => x.Year == season?.Year) ?? SeasonList.First();
            }

            if (refreshClubList)
            {
                GameClub club = SelectedClub;
                // The placeholder with a null Id always stands first and means all clubs, so every
                // fallback ends on it. A null previous club also matches it, because club?.Id is
                // then null.
                ClubList = new SmartCollection<GameClub>() { new GameClub() { Id = null } };
                // Reads SelectedSeason.Year, so a season must already be selected when the club
                // list is rebuilt.
                GetClubList(SelectedLeague, SelectedSeason.Year, true).OrderBy(x => x.CurrentName).ToList().ForEach(x => ClubList.Add(x));
                SelectedClub = ClubList.FirstOrDefault(x => x.Id == club?.Id) ?? ClubList.FirstOrDefault() ?? ClubList.First();
            }

            if (refreshPhaseList)
            {
                GamePhaseWithText phase = SelectedPhase;
                PhaseList = new SmartCollection<GamePhaseWithText>();
                PhaseList.Add(new GamePhaseWithText(EGamePhase.Regular));
                PhaseList.Add(new GamePhaseWithText(EGamePhase.Playoff));
                SelectedPhase = PhaseList.FirstOrDefault(x => x.Phase == phase?.Phase) ?? PhaseList.First();
            }

            // The null-Id placeholder gives league-wide statistics, and any real club narrows the
            // query to that club.
            var players = SelectedClub?.Id == null ?
                                   GameDatabaseService.GetPlayerStatisticsList(SelectedLeague, SelectedSeason.Year) :
                                   GameDatabaseService.GetPlayerStatisticsList(SelectedLeague, SelectedClub, SelectedSeason.Year);

            // LW, C and RW players are ranked by R_TP in the regular phase or P_TP in the
            // playoffs. Take(17) followed by Skip(1) yields one leader and up to 16 table rows.
            // With no such players, FirstOrDefault passes null to the top control.
            var top = players.Where(x => x.Position == EGamePlayerPosition.LW || x.Position == EGamePlayerPosition.C || x.Position == EGamePlayerPosition.RW).
                                OrderByDescending(x => (SelectedPhase.Phase == EGamePhase.Regular ? x.R_TP : x.P_TP)).Take(17).ToList();

            TopAttackerControlModel = new StatisticsScreen_TopControlModel(GameLanguageService.Get("attackers"), top.FirstOrDefault(), SelectedPhase.Phase);
            AllAttackersControlModel = new StatisticsScreen_TableControlModel(top.Skip(1).ToList(), SelectedPhase.Phase);

            var bottom = players.Where(x => x.Position == EGamePlayerPosition.D).
                                 OrderByDescending(x => (SelectedPhase.Phase == EGamePhase.Regular ? x.R_TP : x.P_TP)).Take(17).ToList();

            TopDefenderControlModel = new StatisticsScreen_TopControlModel(GameLanguageService.Get("defenders"), bottom.FirstOrDefault(), SelectedPhase.Phase);
            AllDefendersControlModel = new StatisticsScreen_TableControlModel(bottom.Skip(1).ToList(), SelectedPhase.Phase);

            // A bool key in descending order puts goalies with R_GP or P_GP above zero first, and
            // R_SVS or P_SVS then ranks within each group. For example, a goalie with 3 games
            // ranks above one with 0 games, whatever their saves.
            var goalie = players.Where(x => x.Position == EGamePlayerPosition.G).
                                 OrderByDescending(x => (SelectedPhase.Phase == EGamePhase.Regular ? x.R_GP : x.P_GP) > 0).
                                 ThenByDescending(x => (SelectedPhase.Phase == EGamePhase.Regular ? x.R_SVS : x.P_SVS)).Take(17).ToList();

            TopGoalieControlModel = new StatisticsScreen_TopControlModel(GameLanguageService.Get("goalies"), goalie.FirstOrDefault(), SelectedPhase.Phase);
            AllGoaliesControlModel = new StatisticsScreen_TableControlModel(goalie.Skip(1).ToList(), SelectedPhase.Phase);

            UnlockRefresh();
        }
    }
}
