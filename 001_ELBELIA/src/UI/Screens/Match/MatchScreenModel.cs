/*
 * Screen model for a live match, holding a toolbar, a banner, four tactics models per club and a
 * team list per club. Score progress from the toolbar rebuilds all of these child models. Text
 * progress re-initializes the progress message model. Initialization prepares the match state once
 * and then builds the models.
 */
using ELBELIA.Common;
using ELBELIA.Models.Controls;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Match;
using System;
using System.Linq;

namespace ELBELIA.UI
{
    /// <summary>
    /// The F1 to F4 fields hold tactics models built with the indexes 1 to 4 for each club.
    /// </summary>
    public class MatchScreenModel : BaseModel
    {
        private ToolbarModel _toolbarModel;
        private MatchBannerModel _bannerModel;

        private MatchScreen_TacticsControlModel _homeTacticsF1ControlModel;
        private MatchScreen_TacticsControlModel _homeTacticsF2ControlModel;
        private MatchScreen_TacticsControlModel _homeTacticsF3ControlModel;
        private MatchScreen_TacticsControlModel _homeTacticsF4ControlModel;
        private MatchScreen_TeamControlModel _homeTeamControlModel;

        private MatchScreen_TacticsControlModel _awayTacticsF1ControlModel;
        private MatchScreen_TacticsControlModel _awayTacticsF2ControlModel;
        private MatchScreen_TacticsControlModel _awayTacticsF3ControlModel;
        private MatchScreen_TacticsControlModel _awayTacticsF4ControlModel;
        private MatchScreen_TeamControlModel _awayTeamControlModel;

        public ToolbarModel ToolbarModel { get => _toolbarModel; set => SetField(ref _toolbarModel, value); }
        public MatchBannerModel BannerModel { get => _bannerModel; set => SetField(ref _bannerModel, value); }

        public MatchScreen_TacticsControlModel HomeTacticsF1ControlModel { get => _homeTacticsF1ControlModel; set => SetField(ref _homeTacticsF1ControlModel, value); }
        public MatchScreen_TacticsControlModel HomeTacticsF2ControlModel { get => _homeTacticsF2ControlModel; set => SetField(ref _homeTacticsF2ControlModel, value); }
        public MatchScreen_TacticsControlModel HomeTacticsF3ControlModel { get => _homeTacticsF3ControlModel; set => SetField(ref _homeTacticsF3ControlModel, value); }
        public MatchScreen_TacticsControlModel HomeTacticsF4ControlModel { get => _homeTacticsF4ControlModel; set => SetField(ref _homeTacticsF4ControlModel, value); }
        public MatchScreen_TeamControlModel HomeTeamControlModel { get => _homeTeamControlModel; set => SetField(ref _homeTeamControlModel, value); }

        public MatchScreen_TacticsControlModel AwayTacticsF1ControlModel { get => _awayTacticsF1ControlModel; set => SetField(ref _awayTacticsF1ControlModel, value); }
        public MatchScreen_TacticsControlModel AwayTacticsF2ControlModel { get => _awayTacticsF2ControlModel; set => SetField(ref _awayTacticsF2ControlModel, value); }
        public MatchScreen_TacticsControlModel AwayTacticsF3ControlModel { get => _awayTacticsF3ControlModel; set => SetField(ref _awayTacticsF3ControlModel, value); }
        public MatchScreen_TacticsControlModel AwayTacticsF4ControlModel { get => _awayTacticsF4ControlModel; set => SetField(ref _awayTacticsF4ControlModel, value); }
        public MatchScreen_TeamControlModel AwayTeamControlModel { get => _awayTeamControlModel; set => SetField(ref _awayTeamControlModel, value); }

        private MatchProgressMessageModel _progressMessageModel;
        public MatchProgressMessageModel ProgressMessageModel { get => _progressMessageModel; set => SetField(ref _progressMessageModel, value); }

        private GameClubMatch _match;
        public GameClubMatch Match { get => _match; set => SetField(ref _match, value); }

        public MatchScreenModel(GameClubMatch match)
        {
            Match = match;

            InitializeModel();
        }

        /// <summary>
        /// This method is async void and is started from the constructor, so the constructor
        /// returns before the progress message model has finished initializing.
        /// </summary>
        private async void InitializeModel()
        {
            if (IsInitializationLocked)
                return;

            LockInitialization();

            // A match that already has Progress is resumed as it is. Only a fresh match gets new
            // progress and the BeforeClubMatch preparation.
            if (Match.Progress == null)
            {
                Match.Progress = new ELBELIA.RT.Database.Common.GameMatchProgress();
                GameClubMatchService.BeforeClubMatch(Match, Match.HomeClub, Match.AwayClub);
            }

            RefreshModel();

            ProgressMessageModel = new MatchProgressMessageModel();
            // The first initialization passes null as the progress, before any text has been
            // reported.
            await ProgressMessageModel.InitializeModel(this, null);

            UnlockInitialization();
        }

        /// <summary>
        /// Rebuilds every child model from the current match, including a new ToolbarModel with new
        /// Progress handlers. While a rebuild is running, the refresh lock makes nested calls
        /// return without doing anything.
        /// </summary>
        public void RefreshModel()
        {
            if (IsRefreshLocked)
                return;

            LockRefresh();

            // Each Progress object captures the synchronization context that is current when
            // RefreshModel runs, and the toolbar reports score and text changes through these two
            // objects.
            var matchScoreProgress = new Progress<GameTeamMatchScoreProgress>((item) => MatchScoreProgressAction(item));
            var matchTextProgress = new Progress<GameTeamMatchTextProgress>((progress) => MatchTextProgressAction(progress));
            ToolbarModel = new ToolbarModel(matchScoreProgress, matchTextProgress);

            BannerModel = new MatchBannerModel(Match);

            HomeTacticsF1ControlModel = new MatchScreen_TacticsControlModel(Match.HomeClub, 1);
            HomeTacticsF2ControlModel = new MatchScreen_TacticsControlModel(Match.HomeClub, 2);
            HomeTacticsF3ControlModel = new MatchScreen_TacticsControlModel(Match.HomeClub, 3);
            HomeTacticsF4ControlModel = new MatchScreen_TacticsControlModel(Match.HomeClub, 4);
            // The sort puts goalkeepers first, because true sorts before false in a descending
            // order. Players are then ordered by formation index and then by position. For
            // example, a goalkeeper with index 3 comes before a skater with index 1.
            var homeGamePlayerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(Match.HomeClub, true).OrderByDescending(x => x.Position == ELBELIA.RT.Database.Common.EGamePlayerPosition.G).ThenBy(x => x.ClubFormationIndex).ThenBy(x => x.Position).ToList();
            HomeTeamControlModel = new MatchScreen_TeamControlModel(homeGamePlayerList);

            AwayTacticsF1ControlModel = new MatchScreen_TacticsControlModel(Match.AwayClub, 1);
            AwayTacticsF2ControlModel = new MatchScreen_TacticsControlModel(Match.AwayClub, 2);
            AwayTacticsF3ControlModel = new MatchScreen_TacticsControlModel(Match.AwayClub, 3);
            AwayTacticsF4ControlModel = new MatchScreen_TacticsControlModel(Match.AwayClub, 4);
            var awayGamePlayerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(Match.AwayClub, true).OrderByDescending(x => x.Position == ELBELIA.RT.Database.Common.EGamePlayerPosition.G).ThenBy(x => x.ClubFormationIndex).ThenBy(x => x.Position).ToList();
            AwayTeamControlModel = new MatchScreen_TeamControlModel(awayGamePlayerList);

            UnlockRefresh();
        }

        /// <summary>
        /// Any score change rebuilds the whole screen, not just the banner.
        /// </summary>
        private void MatchScoreProgressAction(GameTeamMatchScoreProgress item)
        {
            RefreshModel();
        }

        private async void MatchTextProgressAction(GameTeamMatchTextProgress progress)
        {
            // ConfigureAwait(false) affects only the continuation, and nothing runs after this
            // await.
            await ProgressMessageModel.InitializeModel(this, progress).ConfigureAwait(false);
        }
    }
}
