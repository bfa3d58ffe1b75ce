/*
 * Builds the view model for a league's playout panel. When the league pair's relegation mode is
 * one of the three P11 variants, it takes the first club statistics row with a positive PO value
 * from the major league standings and from the minor league standings for the season. It pairs
 * those two rows into one item model. Each item turns its two rows into left and right club logo
 * models, a series score built from the PO_TW values, and a background brush. When no pair is
 * found, the alternative controls are shown with a label that gives the playout start date. Both
 * models skip InitializeModel while the base initialization lock is held.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    /*MODEL*/
    public class LeagueScreen_PlayoutControlModel : BaseModel
    {
        #region BaseModel
        /// <summary>
        /// League pair whose relegation mode decides whether a playout is looked up, and whose
        /// major and minor leagues supply the standings.
        /// </summary>
        private GameLeaguePair _leaguePair;
        private int _seasonYear;
        private SmartCollection<LeagueScreen_PlayoutControl_ItemControlModel> _itemControlModelCollection;
        #endregion
        #region Properties
        public GameLeaguePair LeaguePair { get => _leaguePair; set => SetField(ref _leaguePair, value); }
        public int SeasonYear { get => _seasonYear; set => SetField(ref _seasonYear, value); }
        public SmartCollection<LeagueScreen_PlayoutControl_ItemControlModel> ItemControlModelCollection { get => _itemControlModelCollection; set => SetField(ref _itemControlModelCollection, value); }
        #endregion
        #region Constructor
        /// <summary>
        /// This constructor only collapses the control; it leaves the pair, season and item
        /// collection unset and never runs InitializeModel.
        /// </summary>
        public LeagueScreen_PlayoutControlModel()
        {
            Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// The pair and season are assigned before InitializeModel because it reads both.
        /// </summary>
        public LeagueScreen_PlayoutControlModel(GameLeaguePair leaguePair, int seasonYear)
        {
            LeaguePair = leaguePair;
            SeasonYear = seasonYear;
            InitializeModel();
        }
        #endregion

        #region BaseModel > InitializeModel
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // The playout start date is read on every initialization, but it only appears in the
            // fallback label shown when there is no item.
            DateTime date = GameLeagueService.GetPlayoutStart(LeaguePair);
            Language = new
            {
                PlayoutLabel = GameLanguageService.Get("playout"),
                DateDescLabel = GameLanguageService.Get("no_playout-with_date") + " " + date.ToDateString()
            };

            List<GameClubStatistics> statisticsList = new List<GameClubStatistics>();
            // For any other relegation mode the list stays empty, so no item is built and the
            // alternative controls become visible.
            if (LeaguePair.Relegation == EGameLeagueRelegation.P11_W2 ||
                LeaguePair.Relegation == EGameLeagueRelegation.P11_W3 ||
                LeaguePair.Relegation == EGameLeagueRelegation.P11_W4)
            {
                List<GameClubStatistics> majorStandings = GameDatabaseService.GetClubStatisticsList(LeaguePair.MajorLeague, SeasonYear);
                List<GameClubStatistics> minorStandings = GameDatabaseService.GetClubStatisticsList(LeaguePair.MinorLeague, SeasonYear);
                // FirstOrDefault takes the first row in standings order with PO above zero, and
                // yields null when no club has one; a null row is simply not added.
                GameClubStatistics majorClubStatistics = majorStandings.FirstOrDefault(x => x.PO > 0);
                GameClubStatistics minorClubStatistics = minorStandings.FirstOrDefault(x => x.PO > 0);
                if (majorClubStatistics != null) statisticsList.Add(majorClubStatistics);
                if (minorClubStatistics != null) statisticsList.Add(minorClubStatistics);
            }

            int index = 0;
            List<LeagueScreen_PlayoutControl_ItemControlModel> itemControlModelCollection = new List<LeagueScreen_PlayoutControl_ItemControlModel>();
            // Rows are consumed two at a time. With both rows found, the count is 2, and i = 0
            // builds one item at index 0 with the major club on the left and the minor club on the
            // right. With only one row found, the i + 1 < 1 check fails and no item is built.
            for (int i = 0; i < statisticsList.Count; i += 2)
            {
                if (i + 1 < statisticsList.Count && statisticsList[i] != null && statisticsList[i + 1] != null) itemControlModelCollection.Add(new LeagueScreen_PlayoutControl_ItemControlModel(index, statisticsList[i], statisticsList[i + 1]));
                index++;
            }

            // A new collection instance is assigned rather than the old one being cleared, and the
            // prepared items are added in one AddRange call.
            ItemControlModelCollection = new SmartCollection<LeagueScreen_PlayoutControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);
            // The alternative controls are visible only when no item was built.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();

            UnlockInitialization();
        }
        #endregion
    }

    /*ITEM CONTROL*/
    public class LeagueScreen_PlayoutControl_ItemControlModel : BaseModel
    {
        #region BaseModel
        /// <summary>
        /// Position of the row; it only picks the light or dark stripe when neither club belongs to
        /// the user.
        /// </summary>
        private int _index;
        private GameClubStatistics _leftStatistics;
        private GameClubStatistics _rightStatistics;
        private LogoWithTextControlModel _leftClubControlModel;
        private LogoWithTextControlModel _rightClubControlModel;
        private string _seriesResult;
        private SolidColorBrush _backgroundBrush;
        #endregion
        #region Properties
        public int Index { get => _index; set => SetField(ref _index, value); }
        public GameClubStatistics LeftStatistics { get => _leftStatistics; set => SetField(ref _leftStatistics, value); }
        public GameClubStatistics RightStatistics { get => _rightStatistics; set => SetField(ref _rightStatistics, value); }
        public LogoWithTextControlModel LeftClubControlModel { get => _leftClubControlModel; set => SetField(ref _leftClubControlModel, value); }
        public LogoWithTextControlModel RightClubControlModel { get => _rightClubControlModel; set => SetField(ref _rightClubControlModel, value); }
        public string SeriesResult { get => _seriesResult; set => SetField(ref _seriesResult, value); }
        public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }
        #endregion
        #region Constructor
        /// <summary>
        /// Both statistics rows must be non-null, because InitializeModel reads Club and PO_TW from
        /// each without checks; the playout model filters out nulls before calling this.
        /// </summary>
        public LeagueScreen_PlayoutControl_ItemControlModel(int index, GameClubStatistics leftStatistics, GameClubStatistics rightStatistics)
        {
            Index = index;
            LeftStatistics = leftStatistics;
            RightStatistics = rightStatistics;
            InitializeModel();
        }
        #endregion

        #region BaseModel > InitializeModel
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // The left and right logo models differ only in the fourth argument.
            LeftClubControlModel = new LogoWithTextControlModel(LeftStatistics.Club, "", false, true, 1);
            RightClubControlModel = new LogoWithTextControlModel(RightStatistics.Club, "", false, false, 1);
            // The score reads left then right, so PO_TW values of 3 and 1 give "3 - 1".
            SeriesResult = $"{LeftStatistics.PO_TW} - {RightStatistics.PO_TW}";
            // A row containing the user's club always gets the user background. Other rows
            // alternate, with index 0 light and index 1 dark.
            BackgroundBrush = LeftStatistics.Club.IsUserClub || RightStatistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }
        #endregion
    }
}
