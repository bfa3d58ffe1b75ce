/*
 * Builds a paged table of the user's past seasons for the messages screen. The outer model wraps
 * the statistics list in a MessagesScreenPagging, sets up prior and next arrow buttons whose
 * enabled state mirrors the pager, and fills ItemControlModelCollection with one item model per
 * entry of the current page. The page buttons move the pager, and only when it actually moved do
 * they resync both buttons and rebuild the page. Each item model reads one GameUserStatistics
 * record and derives the season text, league and club logos, a table position recomputed from the
 * database, the playoff or trophy result, board happiness squares and an alternating row
 * background.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class MessagesScreen_StatisticsControlModel : BaseModel
    {
        #region Model Parameters
        private List<GameUserStatistics> _statisticsList;
        #endregion

        #region View Model Properties
        private SmartCollection<MessagesScreen_StatisticsControl_ItemControlModel> _itemControlModelCollection;
        private MessagesScreenPagging<GameUserStatistics> _pagging;
        private ButtonModel _priorButtonModel;
        private ButtonModel _nextButtonModel;
        #endregion
        #region Model Parameter Properties
        public List<GameUserStatistics> StatisticsList { get => _statisticsList; set => SetField(ref _statisticsList, value); }
        #endregion
        #region Model View Properties
        public SmartCollection<MessagesScreen_StatisticsControl_ItemControlModel> ItemControlModelCollection { get => _itemControlModelCollection; set => SetField(ref _itemControlModelCollection, value); }
        public MessagesScreenPagging<GameUserStatistics> Pagging { get => _pagging; set => SetField(ref _pagging, value); }
        public ButtonModel PriorButtonModel { get => _priorButtonModel; set => SetField(ref _priorButtonModel, value); }
        public ButtonModel NextButtonModel { get => _nextButtonModel; set => SetField(ref _nextButtonModel, value); }
        #endregion

        #region Constructor
        public MessagesScreen_StatisticsControlModel(List<GameUserStatistics> statisticsList)
        {
            StatisticsList = statisticsList;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;
            LockInitialization();

            // Labels are looked up by key through GameLanguageService on every initialization.
            Language = new
            {
                Season = GameLanguageService.Get("season"),
                League = GameLanguageService.Get("league"),
                Club = GameLanguageService.Get("club"),
                Table = GameLanguageService.Get("table"),
                Playoff = GameLanguageService.Get("playoff"),
                BoardHappiness = GameLanguageService.Get("board_happiness")
            };

            // The pager is created before the buttons because their IsEnabled values are read from
            // it. It is also created before the empty check, so Pagging and both buttons exist
            // even when there is nothing to show.
            Pagging = new MessagesScreenPagging<GameUserStatistics>(StatisticsList);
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

            // With a null or empty list the method returns here, before RefreshModel, so
            // ItemControlModelCollection stays unset.
            if (StatisticsList == null || StatisticsList.Count == 0)
                return;

            RefreshModel();

            UnlockInitialization();
        }
        public void RefreshModel()
        {
            if (IsRefreshLocked)
                return;
            LockRefresh();

            // GetPage returns only the entries of the pager's current page. Indices restart at 0
            // on each page, and that index decides each row's background.
            var viewList = Pagging.GetPage();
            var itemControlModelList = new List<MessagesScreen_StatisticsControl_ItemControlModel>();
            for (int i = 0; i < viewList.Count; i++)
                itemControlModelList.Add(new MessagesScreen_StatisticsControl_ItemControlModel(i, viewList[i]));
            // A new collection is assigned before it is filled. The previous page's items are
            // discarded, and the property setter receives a new reference on each refresh.
            ItemControlModelCollection = new SmartCollection<MessagesScreen_StatisticsControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            UnlockRefresh();
        }
        public void PriorPageButtonClickAction()
        {
            // PriorPage reports whether the page changed. When it returns false, for example on
            // the first page, the buttons and rows are left untouched.
            if (Pagging.PriorPage())
            {
                PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
                // Both buttons are reread because moving away from either end of the list can
                // enable the opposite button. Moving from the first page to the second, for
                // example, enables the prior button.
                NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;

                RefreshModel();
            }
        }
        public void NextPageButtonClickAction()
        {
            // Mirrors PriorPageButtonClickAction for the forward direction, with the same rule
            // that nothing changes unless NextPage reports a move.
            if (Pagging.NextPage())
            {
                PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
                NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;

                RefreshModel();
            }
        }
        #endregion
    }
    /// <summary>
    /// One table row. The constructor computes all of the row's values through InitializeModel from
    /// the index and the record it is given.
    /// </summary>
    public class MessagesScreen_StatisticsControl_ItemControlModel : BaseModel
    {
        #region Model Parameters
        private int _index;
        private GameUserStatistics _statistics;
        #endregion

        #region View Model Properties
        private string _seasonText;
        private LogoWithTextControlModel _leagueControlModel;
        private LogoWithTextControlModel _clubControlModel;
        private string _positionText;
        private string _playoffText;
        private Visibility _winnerTrophyImageVisibility;
        private Visibility _runnerUpTrophyImageVisibility;
        private Visibility _thirdTrophyImageVisibility;
        private Visibility[] _boardHappinnessSquareVisibilityArray;
        private SolidColorBrush _boardHappinnessSquareBackgroundBrush;
        private SolidColorBrush _backgroundBrush;
        #endregion
        #region Model Parameter Properties
        public int Index { get => _index; set => SetField(ref _index, value); }
        public string SeasonText { get => _seasonText; set => SetField(ref _seasonText, value); }
        public GameUserStatistics Statistics { get => _statistics; set => SetField(ref _statistics, value); }
        #endregion
        #region Model View Properties
        public LogoWithTextControlModel LeagueControlModel { get => _leagueControlModel; set => SetField(ref _leagueControlModel, value); }
        public LogoWithTextControlModel ClubControlModel { get => _clubControlModel; set => SetField(ref _clubControlModel, value); }
        public string PositionText { get => _positionText; set => SetField(ref _positionText, value); }
        public string PlayoffText { get => _playoffText; set => SetField(ref _playoffText, value); }
        public Visibility WinnerTrophyImageVisibility { get => _winnerTrophyImageVisibility; set => SetField(ref _winnerTrophyImageVisibility, value); }
        public Visibility RunnerUpTrophyImageVisibility { get => _runnerUpTrophyImageVisibility; set => SetField(ref _runnerUpTrophyImageVisibility, value); }
        public Visibility ThirdTrophyImageVisibility { get => _thirdTrophyImageVisibility; set => SetField(ref _thirdTrophyImageVisibility, value); }
        public Visibility[] BoardHappinnessSquareVisibilityArray { get => _boardHappinnessSquareVisibilityArray; set => SetField(ref _boardHappinnessSquareVisibilityArray, value); }
        public SolidColorBrush BoardHappinnessSquareBackgroundBrush { get => _boardHappinnessSquareBackgroundBrush; set => SetField(ref _boardHappinnessSquareBackgroundBrush, value); }
        public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }
        #endregion

        #region Constructor
        public MessagesScreen_StatisticsControl_ItemControlModel(int index, GameUserStatistics statistics)
        {
            Index = index;
            Statistics = statistics;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;
            LockInitialization();

            // Every field read below comes from Statistics.ClubStatistics, so the record must
            // carry its club statistics.
            SeasonText = Statistics.ClubStatistics.SeasonYear.ToSeasonString();
            LeagueControlModel = new LogoWithTextControlModel(Statistics.ClubStatistics.League, "");
            ClubControlModel = new LogoWithTextControlModel(Statistics.ClubStatistics.Club, "", false);
            // The final position is not stored in the record. All clubs' statistics for that
            // league and season are loaded and sorted with OrderStatistics, and the user's club is
            // then located in that list by Id.
            var list = GameDatabaseService.GetClubStatisticsList(Statistics.ClubStatistics.League, Statistics.ClubStatistics.SeasonYear);
            list = GameClubStatisticsService.OrderStatistics(list);
            // FindIndex is zero-based, so the top club gets 1. If the club is absent, FindIndex
            // gives -1 and the text becomes "0.".
            int position = 1 + list.FindIndex(x => x.Club.Id == Statistics.ClubStatistics.Club.Id);
            PositionText = $"{position}.";
            // Playoff text is set only when no trophy flag is on. Otherwise PlayoffText stays
            // unset and a trophy image is shown instead.
            if (!Statistics.ClubStatistics.IsWinner && !Statistics.ClubStatistics.IsRunnerUp && !Statistics.ClubStatistics.IsThird)
            {
                // The fields are checked from P4 to P16 and the first non-zero one wins. A record
                // with both P4 and P8 non-zero gets the semi_final-short text.
                if (Statistics.ClubStatistics.P4 != 0)
                    PlayoffText = GameLanguageService.Get("semi_final-short");
                else if (Statistics.ClubStatistics.P8 != 0)
                    PlayoffText = GameLanguageService.Get("quarter_final-short");
                else if (Statistics.ClubStatistics.P16 != 0)
                    PlayoffText = GameLanguageService.Get("half_final-short");
                else
                    PlayoffText = "-";
            }
            // These three flags drive the trophy images independently, so each one that is set
            // shows its own image.
            WinnerTrophyImageVisibility = Statistics.ClubStatistics.IsWinner.ToVisibility();
            RunnerUpTrophyImageVisibility = Statistics.ClubStatistics.IsRunnerUp.ToVisibility();
            ThirdTrophyImageVisibility = Statistics.ClubStatistics.IsThird.ToVisibility();

            // For the current season the live value from GetUserBoardHappiness(true) is used
            // instead of the value stored in the record.
            int boardHappiness = Statistics.ClubStatistics.SeasonYear == GameDatabaseService.Constants.CurrentSeasonYear ? GameUserService.GetUserBoardHappiness(true) : Statistics.BoardHappiness;
            // The thresholds are strict. A value of 65 shows three squares (over 20, 40 and 60),
            // while exactly 20 shows none and 81 shows all four.
            BoardHappinnessSquareVisibilityArray = new[]
            {
                (boardHappiness > 20).ToVisibility(),
                (boardHappiness > 40).ToVisibility(),
                (boardHappiness > 60).ToVisibility(),
                (boardHappiness > 80).ToVisibility(),
            };
            // The brush comes from the number of visible squares, 0 to 4, not from the raw
            // happiness value, so 65 gives 3.
            BoardHappinnessSquareBackgroundBrush = BoardHappinnessSquareVisibilityArray.Count(x => x == Visibility.Visible).ToSquareBackgroundBrush();
            // Even page indices get the light background and odd ones the dark, which alternates
            // the rows starting light on every page.
            BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }
        #endregion
    }
}
