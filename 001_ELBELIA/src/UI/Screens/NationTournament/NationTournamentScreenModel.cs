using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.UI
{
    /// <summary>
    /// Screen model for nation tournaments. Changing the tournament reloads the season list and all
    /// tables, while changing the season reloads only the tables.
    /// </summary>
    public class NationTournamentScreenModel : BaseModel
    {
        private ToolbarModel _toolbarModel;
        private UserBannerModel _bannerModel;
        private SmartCollection<GameNationTournamentWithText> _tournamentList;
        private GameNationTournamentWithText _selectedTournament;
        private SmartCollection<GameSeasonWithText> _seasonList;
        private GameSeasonWithText _selectedSeason;
        private NationTournamentScreen_TableControlModel _firstTableControlModel;
        private NationTournamentScreen_TableControlModel _secondTableControlModel;
        private NationTournamentScreen_FixturesControlModel _fixturesControlModel;
        private NationTournamentScreen_PlayoffControlModel _playoffControlModel;
        private NationTournamentScreen_HistoryControlModel _historyControlModel;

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
        public SmartCollection<GameNationTournamentWithText> TournamentList
        {
            get => _tournamentList;
            set => SetField(ref _tournamentList, value, nameof(TournamentList));
        }
        public GameNationTournamentWithText SelectedTournament
        {
            get => _selectedTournament;
            set
            {
                // Inside RefreshModel the refresh lock makes this nested call return at once, so
                // only selections made from outside trigger a reload here.
                SetField(ref _selectedTournament, value, nameof(SelectedTournament));

                RefreshModel(false, true);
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

                RefreshModel(false, false);
            }
        }
        public NationTournamentScreen_TableControlModel FirstTableControlModel
        {
            get => _firstTableControlModel;
            set => SetField(ref _firstTableControlModel, value, nameof(FirstTableControlModel));
        }
        public NationTournamentScreen_TableControlModel SecondTableControlModel
        {
            get => _secondTableControlModel;
            set => SetField(ref _secondTableControlModel, value, nameof(SecondTableControlModel));
        }
        public NationTournamentScreen_FixturesControlModel FixturesControlModel
        {
            get => _fixturesControlModel;
            set => SetField(ref _fixturesControlModel, value, nameof(FixturesControlModel));
        }
        public NationTournamentScreen_PlayoffControlModel PlayoffControlModel
        {
            get => _playoffControlModel;
            set => SetField(ref _playoffControlModel, value, nameof(PlayoffControlModel));
        }
        public NationTournamentScreen_HistoryControlModel HistoryControlModel
        {
            get => _historyControlModel;
            set => SetField(ref _historyControlModel, value, nameof(HistoryControlModel));
        }

        public NationTournamentScreenModel()
        {
            InitializeModel();
        }
        /// <summary>
        /// The banner's nation tournament button is disabled because this screen is already open.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            ToolbarModel = new ToolbarModel();
            BannerModel = new UserBannerModel();
            BannerModel.NationTournamentsButtonModel.IsEnabled = false;

            RefreshModel(true, true);

            UnlockInitialization();
        }
        /// <summary>
        /// Both selections are assigned inside the locked region, so their setters do not start a
        /// second refresh. The tables below are built once from the final selections.
        /// </summary>
        public void RefreshModel(bool refreshTournamentList = true, bool refreshSeasonList = true)
        {
            if (IsRefreshLocked) return;
            LockRefresh();

            if (refreshTournamentList)
            {
                // The previous selection is matched by its Tournament value because the list holds
                // new instances. On the first run it is null, nothing matches, and the first
                // tournament is picked.
                GameNationTournamentWithText tournament = SelectedTournament;

                TournamentList = new SmartCollection<GameNationTournamentWithText>
                {
                    new GameNationTournamentWithText(EGameNationTournament.WorldChampionship_Group_AB),
                    new GameNationTournamentWithText(EGameNationTournament.WorldChampionship_Division_1A),
                    new GameNationTournamentWithText(EGameNationTournament.WorldChampionship_Division_1B),
                };

                SelectedTournament = (TournamentList.FirstOrDefault(x => x.Tournament == tournament?.Tournament) ?? TournamentList.First());
            }

            if (refreshSeasonList)
            {
                // A season with the same year stays selected, otherwise the first season is taken.
                // First throws if GetSeasonList returns no seasons.
                GameSeasonWithText season = SelectedSeason;

                SeasonList = new SmartCollection<GameSeasonWithText>();
                GameDatabaseService.GetSeasonList().ForEach(x => SeasonList.Add(x));
                SelectedSeason = (SeasonList.FirstOrDefault(x => x.Year == season?.Year) ?? SeasonList.First());
            }

            // These two lookups take the tournament and the year in opposite orders.
            List<GameNationStatistics> statisticsList = GameDatabaseService.GetNationStatisticsList(SelectedTournament.Tournament, SelectedSeason.Year);
            List<GameNationMatch> matchList = GameDatabaseService.GetNationMatchList(SelectedSeason.Year, SelectedTournament.Tournament);

            if (SelectedTournament.Tournament == EGameNationTournament.WorldChampionship_Group_AB)
            {
                // Two groups of eight: the best four go to the play-off, the last goes down
                FirstTableControlModel = new NationTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, EGameTournamentGroup.A, 4, 1, 448, 408);
                SecondTableControlModel = new NationTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, EGameTournamentGroup.B, 4, 1, 448, 408);
            }
            else if (SelectedTournament.Tournament == EGameNationTournament.WorldChampionship_Division_1A)
            {
                // One group of six: the best two go up, the last goes down
                FirstTableControlModel = new NationTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, EGameTournamentGroup.NotSet, 2, 1, 898, 858);
                // Single-group tournaments get an empty second table model.
                SecondTableControlModel = new NationTournamentScreen_TableControlModel();
            }
            else
            {
                // One group of six: the best one goes up
                FirstTableControlModel = new NationTournamentScreen_TableControlModel(statisticsList, SelectedTournament.Tournament, EGameTournamentGroup.NotSet, 1, 0, 898, 858);
                SecondTableControlModel = new NationTournamentScreen_TableControlModel();
            }
            HistoryControlModel = new NationTournamentScreen_HistoryControlModel(SelectedTournament.Tournament);
            PlayoffControlModel = new NationTournamentScreen_PlayoffControlModel(statisticsList, SelectedTournament.Tournament);
            // The fixtures model is null when the season has no matches, so the view has to handle
            // a missing fixtures control.
            FixturesControlModel = matchList.Count > 0 ? new NationTournamentScreen_FixturesControlModel(matchList) : null;

            UnlockRefresh();
        }
    }
}
