/*
 * Builds the model for one highlighted player card on the statistics screen. The card shows a
 * header, the player's quality brush, name, nation and club logos, and a single headline value:
 * total points for skaters or SVS for goalies, taken from the regular or other-phase fields. When
 * the statistics entry or its player is missing, only the "no player" label is shown and all
 * player fields stay unset. Three click actions open the player screen or an external player page
 * through the operating system's default handler.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class StatisticsScreen_TopControlModel : BaseModel
    {
        #region BaseModel
        private string _header;
        private GamePlayerStatistics _statistics;
        private EGamePhase _phase;

        /// <summary>
        /// Each external link is shown or hidden separately, based on data on the player.
        /// </summary>
        private Visibility _playerWikiLinkVisibility;
        private Visibility _playerEliteProspectsLinkVisibility;
        public SolidColorBrush _playerQualityBackgroundBrush;
        private string _playerSurnameAndName;
        private LogoWithTextControlModel _nationControlModel;
        private LogoWithTextControlModel _clubControlModel;
        private string _statisticsLabel;
        private string _statisticsValue;
        #endregion
        #region Properties
        public string Header { get => _header; set => SetField(ref _header, value); }
        public GamePlayerStatistics Statistics { get => _statistics; set => SetField(ref _statistics, value); }
        public EGamePhase Phase { get => _phase; set => SetField(ref _phase, value); }
        public Visibility PlayerWikiLinkVisibility { get => _playerWikiLinkVisibility; set => SetField(ref _playerWikiLinkVisibility, value); }
        public Visibility PlayerEliteProspectsLinkVisibility { get => _playerEliteProspectsLinkVisibility; set => SetField(ref _playerEliteProspectsLinkVisibility, value); }
        public SolidColorBrush PlayerQualityBackgroundBrush { get => _playerQualityBackgroundBrush; set => SetField(ref _playerQualityBackgroundBrush, value); }
        public string PlayerSurnameAndName { get => _playerSurnameAndName; set => SetField(ref _playerSurnameAndName, value); }
        public LogoWithTextControlModel NationControlModel { get => _nationControlModel; set => SetField(ref _nationControlModel, value); }
        public LogoWithTextControlModel ClubControlModel { get => _clubControlModel; set => SetField(ref _clubControlModel, value); }
        public string StatisticsLabel { get => _statisticsLabel; set => SetField(ref _statisticsLabel, value); }
        public string StatisticsValue { get => _statisticsValue; set => SetField(ref _statisticsValue, value); }
        #endregion
        #region Constructor
        /// <summary>
        /// The header is stored as given; header, statistics and phase must be set before
        /// InitializeModel reads them.
        /// </summary>
        public StatisticsScreen_TopControlModel(string header, GamePlayerStatistics statistics, EGamePhase phase)
        {
            Header = header;
            Statistics = statistics;
            Phase = phase;
            InitializeModel();
        }
        #endregion

        #region BaseModel > InitializeModel
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = new
            {
                NoPlayerDescLabel = GameLanguageService.Get("no_player")
            };

            // Both visibilities come from the same null test, so the main and alternative controls
            // are never visible together.
            MainControlsVisibility = (Statistics?.Player != null).ToVisibility();
            AlternativeControlsVisibility = (Statistics?.Player == null).ToVisibility();

            if (Statistics?.Player != null)
            {
                GamePlayer player = Statistics.Player;
                // The wiki link appears only when the player has a non-empty WikiKey, which the
                // wiki click action appends to its address.
                PlayerWikiLinkVisibility = (!string.IsNullOrEmpty(player.WikiKey)).ToVisibility();
                // The external player database link is hidden for players with the Generated flag
                // set.
                PlayerEliteProspectsLinkVisibility = (!player.Generated).ToVisibility();
                PlayerQualityBackgroundBrush = player.ToQualityBackgroundBrush();
                PlayerSurnameAndName = player.SurnameAndName;
                // The nation and club logo models differ only in the third argument.
                NationControlModel = new LogoWithTextControlModel(player.Nation, "", true, false, 1);
                ClubControlModel = new LogoWithTextControlModel(Statistics.Club, "", false, false, 1);
                // As in the table rows, the goalie choice reads the position stored on the
                // statistics entry.
                if (Statistics.Position != EGamePlayerPosition.G)
                {
                    StatisticsLabel = GameLanguageService.Get("stats-tp");
                    // Any phase other than Regular uses the P_ total.
                    StatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_TP}" : $"{Statistics.P_TP}";
                }
                else
                {
                    StatisticsLabel = GameLanguageService.Get("stats-svs");
                    StatisticsValue = Phase == EGamePhase.Regular ? Statistics.R_SVS.ToSVSString() : Statistics.P_SVS.ToSVSString();
                }
            }

            UnlockInitialization();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reads Statistics.Player without a null check, so it relies on being reachable only while
        /// a player is shown.
        /// </summary>
        public void PlayerLinkClickAction()
        {
            GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", Statistics.Player.Id ?? "");
        }
        public void PlayerWikiLinkClickAction()
        {
            // UseShellExecute is set so the web address is handed to the shell's default handler
            // instead of being started as an executable.
            Process.Start(new ProcessStartInfo("https://en.wikipedia.org/wiki/" + Statistics.Player.WikiKey) { UseShellExecute = true });
        }
        public void PlayerEliteProspectsLinkClickAction()
        {
            // This address uses the player's Key, not the WikiKey used by the wiki link.
            Process.Start(new ProcessStartInfo("https://www.eliteprospects.com/player/" + Statistics.Player.Key) { UseShellExecute = true });
        }
        #endregion
    }
}
