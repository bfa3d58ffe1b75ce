/*
 * Drives the club tournament screen, where the user picks a tournament, a season and a view. Each
 * choice rebuilds the group tables, playoff, history and fixtures models from the statistics and
 * matches stored for that tournament and season. The three selection setters each call
 * RefreshModel with their own flags. RefreshModel reassigns those same selections, and the refresh
 * lock is what makes the nested setter calls return instead of recursing. The tournament list
 * holds only the Champions League, whose two views split the group tables into A–D and E–H.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
    public class ClubTournamentScreenModel : BaseModel
    {
        private ToolbarModel _toolbarModel;
        private UserBannerModel _bannerModel;
        private SmartCollection<GameClubTournamentWithText> _tournamentList;
        private GameClubTournamentWithText _selectedTournament;
        private SmartCollection<GameSeasonWithText> _seasonList;
        private GameSeasonWithText _selectedSeason;
        private Visibility _viewVisibility;
        private SmartCollection<GameClubTournamentViewWithText> _viewList;
        private GameClubTournamentViewWithText _selectedView;
        private ClubTournamentScreen_TableControlModel _firstTableControlModel;
        private ClubTournamentScreen_TableControlModel _secondTableControlModel;
        private ClubTournamentScreen_TableControlModel _thirdTableControlModel;
        private ClubTournamentScreen_TableControlModel _fourthTableControlModel;
        private ClubTournamentScreen_FixturesControlModel _fixturesControlModel;
        private ClubTournamentScreen_PlayoffControlModel _playoffControlModel;
        private ClubTournamentScreen_HistoryControlModel _historyControlModel;

        public ToolbarModel ToolbarModel
        {
            get => _toolbarModel;
            set => SetField(ref _toolbarModel, value, nameof(ToolbarModel));
        }
        public UserBannerModel BannerModel
        {
            get => _bannerModel;
            set => SetField(ref _bannerModel, value, nameof(BannerModel));
        }
        public SmartCollection<GameClubTournamentWithText> TournamentList
        {
            get => _tournamentList;
            set => SetField(ref _tournamentList, value, nameof(TournamentList));
        }
        public GameClubTournamentWithText SelectedTournament
        {
            get => _selectedTournament;
            set
            {
                SetField(ref _selectedTournament, value, nameof(SelectedTournament));

                // Any tournament change asks for all three lists to be rebuilt. When the setter
                // runs inside RefreshModel, the refresh lock makes this call return immediately.
                RefreshModel();
            }
        }
        public SmartCollection<GameSeasonWithText> SeasonList
        {
            get => _seasonList;
            set => SetField(ref _seasonList, value, nameof(SeasonList));
        }
        public GameSeasonWithText SelectedSeason
        {
            get => _selectedSeason;
            set
            {
                SetField(ref _selectedSeason, value, nameof(SelectedSeason));

                // A season change rebuilds the tournament and view lists plus the detail models.
                // The season list the value came from is left in place.
                RefreshModel(true, false, true);
            }
        }
        public Visibility ViewVisibility
        {
            get => _viewVisibility;
            set => SetField(ref _viewVisibility, value, nameof(ViewVisibility));
        }
        public SmartCollection<GameClubTournamentViewWithText> ViewList
        {
            get => _viewList;
            set => SetField(ref _viewList, value, nameof(ViewList));
        }
        public GameClubTournamentViewWithText SelectedView
        {
            get => _selectedView;
            set
            {
                SetField(ref _selectedView, value, nameof(SelectedView));

                // Passes false, true, false, so only the season list is rebuilt before the detail
                // models; the tournament and view lists are kept.
                RefreshModel(false, true, false);
            }
        }
        public ClubTournamentScreen_TableControlModel FirstTableControlModel
        {
            get => _firstTableControlModel;
            set => SetField(ref _firstTableControlModel, value, nameof(FirstTableControlModel));
        }
        public ClubTournamentScreen_TableControlModel SecondTableControlModel
        {
            get => _secondTableControlModel;
            set => SetField(ref _secondTableControlModel, value, nameof(SecondTableControlModel));
        }
        public ClubTournamentScreen_TableControlModel ThirdTableControlModel
        {
            get => _thirdTableControlModel;
            set => SetField(ref _thirdTableControlModel, value, nameof(ThirdTableControlModel));
        }
        public ClubTournamentScreen_TableControlModel FourthTableControlModel
        {
            get => _fourthTableControlModel;
            set => SetField(ref _fourthTableControlModel, value, nameof(FourthTableControlModel));
        }
        public ClubTournamentScreen_FixturesControlModel FixturesControlModel
        {
            get => _fixturesControlModel;
            set => SetField(ref _fixturesControlModel, value, nameof(FixturesControlModel));
        }
        public ClubTournamentScreen_PlayoffControlModel PlayoffControlModel
        {
            get => _playoffControlModel;
            set => SetField(ref _playoffControlModel, value, nameof(PlayoffControlModel));
        }
        public ClubTournamentScreen_HistoryControlModel HistoryControlModel
        {
            get => _historyControlModel;
            set => SetField(ref _historyControlModel, value, nameof(HistoryControlModel));
        }

        public ClubTournamentScreenModel()
        {
            InitializeModel();
        }
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            ToolbarModel = new ToolbarModel();
            BannerModel = new UserBannerModel();
            // The banner's club-tournaments button is disabled while this screen model is in use.
            BannerModel.ClubTournamentsButtonModel.IsEnabled = false;

            // At this point no tournament, season or view has been selected yet, so each rebuilt
            // list falls back to its first entry.
            RefreshModel(true, true, true);

            UnlockInitialization();
        }
        /// <summary>
        /// Rebuilds the requested lists and keeps each previous selection if its key is still
        /// present. It then recreates every detail model from the selected tournament, season and
        /// view. It returns at once while refresh is locked, which also stops the selection setters
        /// called inside from starting a nested refresh.
        /// </summary>
        public void RefreshModel(bool refreshTournamentList = true, bool refreshSeasonList = true, bool refreshViewList = true)
        {
            if (IsRefreshLocked) return;
            LockRefresh();

            if (refreshTournamentList)
            {
                // The old selection is saved before TournamentList is replaced so that it can be
                // matched by its Tournament value. With no saved selection or no match, the first
                // entry is chosen.
                GameClubTournamentWithText tournament = SelectedTournament;

                TournamentList = new SmartCollection<GameClubTournamentWithText>
                {
                    new GameClubTournamentWithText(EGameClubTournament.ChampionsLeague),
                };

                SelectedTournament = (TournamentList.FirstOrDefault(x => x.Tournament == tournament?.Tournament) ?? TournamentList.First());
            }

            if (refreshSeasonList)
            {
                GameSeasonWithText season = SelectedSeason;

                SeasonList = new SmartCollection<GameSeasonWithText>();
                GameDatabaseService.GetSeasonList().ForEach(x => SeasonList.Add(x));
                // Seasons are matched by Year: if 2024 was selected and the reloaded list still
                // contains 2024, it stays selected, otherwise the first season is taken. The
                // season list must not be empty, since First throws on an empty sequence.
                SelectedSeason = (SeasonList.FirstOrDefault(x => x.Year == season?.Year) ?? SeasonList.First());
            }

            if (refreshViewList)
            {
                GameClubTournamentViewWithText view = SelectedView;

                ViewList = new SmartCollection<GameClubTournamentViewWithText>();
                // Views are added only for the Champions League, which is the only tournament
                // TournamentList holds. The First call below needs ViewList to contain at least
                // one entry.
                if (SelectedTournament.Tournament == EGameClubTournament.ChampionsLeague)
                {
                    ViewList.Add(new GameClubTournamentViewWithText(SelectedTournament.Tournament, EGameClubTournamentView.View_1));
                    ViewList.Add(new GameClubTournamentViewWithText(SelectedTournament.Tournament, EGameClubTournamentView.View_2));
                }

                SelectedView = (ViewList.FirstOrDefault(x => x.View == view?.View) ?? ViewList.First());
            }

            // Both lists are filtered by the selected tournament and season year and are shared by
            // the detail models built below.
            List<GameClubStatistics> statisticsList = GameDatabaseService.GetClubStatisticsList(SelectedTournament.Tournament, SelectedSeason.Year);
            List<GameClubMatch> matchList = GameDatabaseService.GetClubMatchList(SelectedTournament.Tournament, SelectedSeason.Year);

            if (SelectedTournament.Tournament == EGameClubTournament.ChampionsLeague)
            {
                // By table position, View_1 shows groups A, B, C and D, while View_2 shows E, F, G
                // and H in the same four tables. These table models are rebuilt only for the
                // Champions League.
                FirstTableControlModel = new ClubTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, ((SelectedView.View == EGameClubTournamentView.View_1) ? EGameTournamentGroup.A : EGameTournamentGroup.E), 2, 0);
                SecondTableControlModel = new ClubTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, ((SelectedView.View == EGameClubTournamentView.View_1) ? EGameTournamentGroup.B : EGameTournamentGroup.F), 2, 0);
                ThirdTableControlModel = new ClubTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, ((SelectedView.View == EGameClubTournamentView.View_1) ? EGameTournamentGroup.C : EGameTournamentGroup.G), 2, 0);
                FourthTableControlModel = new ClubTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, ((SelectedView.View == EGameClubTournamentView.View_1) ? EGameTournamentGroup.D : EGameTournamentGroup.H), 2, 0);
            }
            // The history, playoff and fixtures models are recreated on every refresh, whichever
            // lists were requested.
            HistoryControlModel = new ClubTournamentScreen_HistoryControlModel(SelectedTournament.Tournament);
            PlayoffControlModel = new ClubTournamentScreen_PlayoffControlModel(statisticsList, SelectedTournament.Tournament);
            FixturesControlModel = new ClubTournamentScreen_FixturesControlModel(matchList);

            UnlockRefresh();
        }
    }
}
