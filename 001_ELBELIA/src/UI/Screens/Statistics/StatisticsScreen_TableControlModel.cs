/*
 * Builds the rows of a player statistics table for either the regular-season phase or the other
 * phase. The table model walks the supplied list in order, numbers rows from 1, and creates one
 * item model per entry. Each item fills four display columns from the regular (R_) or other (P_)
 * fields. Skaters get games, goals, assists and points; goalies get games, goals against, GAA and
 * SVS. The header labels switch between the skater and goalie sets based only on the first entry's
 * position, so mixed lists get headers that match only some rows. An item's name link moves to the
 * player screen in info mode.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Windows.Media;

namespace ELBELIA.UI
{
    /// <summary>
    /// One table row; its four value strings line up with the four short column labels built by the
    /// table model.
    /// </summary>
    public class StatisticsScreen_TableControl_ItemControlModel : BaseModel
    {
        #region BaseModel
        private int _index;
        private GamePlayerStatistics _statistics;
        private EGamePhase _phase;

        private SolidColorBrush _playerQualityBackgroundBrush;
        private string _playerPosition;
        private string _playerSurnameAndName;
        private LogoWithTextControlModel _clubControlModel;
        private string _firstStatisticsValue;
        private string _secondStatisticsValue;
        private string _thirdStatisticsValue;
        private string _fourthStatisticsValue;
        private SolidColorBrush _backgroundBrush;
        #endregion
        #region Properties
        public int Index { get => _index; set => SetField(ref _index, value); }
        public EGamePhase Phase { get => _phase; set => SetField(ref _phase, value); }
        public GamePlayerStatistics Statistics { get => _statistics; set => SetField(ref _statistics, value); }
        public SolidColorBrush PlayerQualityBackgroundBrush { get => _playerQualityBackgroundBrush; set => SetField(ref _playerQualityBackgroundBrush, value); }
        public string PlayerPosition { get => _playerPosition; set => SetField(ref _playerPosition, value); }
        public string PlayerSurnameAndName { get => _playerSurnameAndName; set => SetField(ref _playerSurnameAndName, value); }
        public LogoWithTextControlModel ClubControlModel { get => _clubControlModel; set => SetField(ref _clubControlModel, value); }
        public string FirstStatisticsValue { get => _firstStatisticsValue; set => SetField(ref _firstStatisticsValue, value); }
        public string SecondStatisticsValue { get => _secondStatisticsValue; set => SetField(ref _secondStatisticsValue, value); }
        public string ThirdStatisticsValue { get => _thirdStatisticsValue; set => SetField(ref _thirdStatisticsValue, value); }
        public string FourthStatisticsValue { get => _fourthStatisticsValue; set => SetField(ref _fourthStatisticsValue, value); }
        public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }
        #endregion
        #region Constructor
        /// <summary>
        /// Index is the 1-based row number assigned by the table model, and it decides the stripe
        /// colour.
        /// </summary>
        public StatisticsScreen_TableControl_ItemControlModel(int index, GamePlayerStatistics statistics, EGamePhase phase)
        {
            Index = index;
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

            GamePlayer player = Statistics.Player;
            PlayerPosition = player.ToLocalizedPositionShort();
            PlayerQualityBackgroundBrush = player.ToQualityBackgroundBrush();
            PlayerSurnameAndName = player.SurnameAndName;
            ClubControlModel = new LogoWithTextControlModel(Statistics.Club, "", false, false, 1);

            // The column set is chosen from the position stored on the statistics entry, not from
            // the player object.
            if (Statistics.Position != EGamePlayerPosition.G)
            {
                // Any phase other than Regular reads the P_ fields.
                FirstStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_GP}" : $"{Statistics.P_GP}";
                SecondStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_G}" : $"{Statistics.P_G}";
                ThirdStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_A}" : $"{Statistics.P_A}";
                FourthStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_TP}" : $"{Statistics.P_TP}";
            }
            else
            {
                // Games played is the first column for goalies as well, so only the last three
                // columns change meaning.
                FirstStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_GP}" : $"{Statistics.P_GP}";
                SecondStatisticsValue = Phase == EGamePhase.Regular ? $"{Statistics.R_GA}" : $"{Statistics.P_GA}";
                // GAA and SVS go through their own formatting extensions instead of plain
                // interpolation.
                ThirdStatisticsValue = Phase == EGamePhase.Regular ? Statistics.R_GAA.ToGAAString() : Statistics.P_GAA.ToGAAString();
                FourthStatisticsValue = Phase == EGamePhase.Regular ? Statistics.R_SVS.ToSVSString() : Statistics.P_SVS.ToSVSString();
            }

            // Because numbering starts at 1, the first row is dark and the second is light; a
            // numbering base of 0 would swap every stripe.
            BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Opens the player screen in info mode for this row's player, passing an empty string when
        /// the player has no id.
        /// </summary>
        public void PlayerSurnameAndNameLinkClickAction(object sender)
        {
            GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", Statistics.Player.Id ?? "");
        }
        #endregion
    }

    /// <summary>
    /// Table model that owns the row models and the column header texts for one phase.
    /// </summary>
    public class StatisticsScreen_TableControlModel : BaseModel
    {
        #region BaseModel
        private List<GamePlayerStatistics> _statisticsList;
        private EGamePhase _phase;
        private SmartCollection<StatisticsScreen_TableControl_ItemControlModel> _itemControlModelCollection;
        #endregion
        #region Properties
        public List<GamePlayerStatistics> StatisticsList { get => _statisticsList; set => SetField(ref _statisticsList, value); }
        public EGamePhase Phase { get => _phase; set => SetField(ref _phase, value); }
        public SmartCollection<StatisticsScreen_TableControl_ItemControlModel> ItemControlModelCollection { get => _itemControlModelCollection; set => SetField(ref _itemControlModelCollection, value); }
        #endregion
        #region Constructor
        /// <summary>
        /// The list and phase must be set before InitializeModel, which reads both to build labels
        /// and rows.
        /// </summary>
        public StatisticsScreen_TableControlModel(List<GamePlayerStatistics> statisticsList, EGamePhase phase)
        {
            StatisticsList = statisticsList;
            Phase = phase;
            InitializeModel();
        }
        #endregion

        #region BaseModel > InitializeModel
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // On an empty list, FirstOrDefault()?.Position is null, which is not equal to G, so
            // the skater labels are used.
            Language = new
            {
                PlayerLabel = GameLanguageService.Get("player"),
                ClubLabel = GameLanguageService.Get("club"),
                GPShortLabel = GameLanguageService.Get("stats-gp-short"),
                GShortLabel = StatisticsList.FirstOrDefault()?.Position != EGamePlayerPosition.G ? GameLanguageService.Get("stats-g-short") : GameLanguageService.Get("stats-ga-short"),
                AShortLabel = StatisticsList.FirstOrDefault()?.Position != EGamePlayerPosition.G ? GameLanguageService.Get("stats-a-short") : GameLanguageService.Get("stats-gaa-short"),
                TPShortLabel = StatisticsList.FirstOrDefault()?.Position != EGamePlayerPosition.G ? GameLanguageService.Get("stats-tp-short") : GameLanguageService.Get("stats-svs-short"),
                EmptyCollectionDescLabel = GameLanguageService.Get("no_players")
            };

            // The empty-table label is shown when the list is empty.
            AlternativeControlsVisibility = (StatisticsList == null || StatisticsList.Count == 0).ToVisibility();

            // The index starts at 1 so it serves both as the row number and as the stripe parity
            // used by each item.
            int index = 1;
            List<StatisticsScreen_TableControl_ItemControlModel> itemControlModelCollection = new List<StatisticsScreen_TableControl_ItemControlModel>();
            foreach (GamePlayerStatistics statistics in StatisticsList)
            {
                itemControlModelCollection.Add(new StatisticsScreen_TableControl_ItemControlModel(index, statistics, Phase));
                index++;
            }

            // A fresh collection is assigned and filled in one AddRange call, instead of the
            // existing one being modified.
            ItemControlModelCollection = new SmartCollection<StatisticsScreen_TableControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            UnlockInitialization();
        }
        #endregion
    }
}
