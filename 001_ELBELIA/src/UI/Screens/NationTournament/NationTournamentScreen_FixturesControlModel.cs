/*
 * Builds the view models for a paged fixtures list: one round of matches is shown at a time, and a
 * round is identified by its match date. The outer model collects the distinct match dates in
 * ascending order and starts at the first date that is not before the game's current date. For the
 * selected date it creates one item model per match. The prior and next actions move the selected
 * date index and call RefreshModel, which replaces the item collection and the round label. Each
 * item model sets up its two nation logos, its result text and its row background once, in its
 * constructor.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.UI
{
    /// <summary>
    /// One fixture row. The constructor sets its derived display properties from Index and Match,
    /// and they are not recomputed if Match or Index change later.
    /// </summary>
    public class NationTournamentScreen_FixturesControl_ItemControlModel : BaseModel
    {
        #region Properties

        private int _index;
        public int Index
        {
            get => _index;
            set => SetField(ref _index, value);
        }

        private GameNationMatch _match;
        public GameNationMatch Match
        {
            get => _match;
            set => SetField(ref _match, value);
        }

        private LogoWithTextControlModel _leftNationControlModel;
        public LogoWithTextControlModel LeftNationControlModel
        {
            get => _leftNationControlModel;
            set => SetField(ref _leftNationControlModel, value);
        }

        private LogoWithTextControlModel _rightNationControlModel;
        public LogoWithTextControlModel RightNationControlModel
        {
            get => _rightNationControlModel;
            set => SetField(ref _rightNationControlModel, value);
        }

        private string _result;
        public string Result
        {
            get => _result;
            set => SetField(ref _result, value);
        }

        private System.Windows.Media.SolidColorBrush _backgroundBrush;
        public System.Windows.Media.SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Index has to be assigned before InitializeModel runs, because the background choice
        /// reads its parity.
        /// </summary>
        public NationTournamentScreen_FixturesControl_ItemControlModel(int index, GameNationMatch match)
        {
            // Set parameters
            Index = index;
            Match = match;

            // Initialize model
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs once per instance because of the initialization lock. It needs Match, its
        /// HomeNation and its AwayNation to be non-null, since all three are read without checks. A
        /// match involving the user's nation always gets the user background, whatever its index.
        /// Any other row alternates by index: even indices get the light brush and odd indices the
        /// dark one.
        /// </summary>
        public void InitializeModel()
        {
            // Skip method if it's called more than once
            if (IsInitializationLocked == true) return;

            // Lock method
            LockInitialization();

            // Set controls
            LeftNationControlModel = new LogoWithTextControlModel(Match.HomeNation, mirrored: true, opacity: 1);
            RightNationControlModel = new LogoWithTextControlModel(Match.AwayNation, mirrored: false, opacity: 1);

            // Set result
            Result = Match.Result.ToMatchResultString();

            // Set background
            BackgroundBrush = Match.HomeNation.IsUserNation == true || Match.AwayNation.IsUserNation == true ? ColorTheme.GetBrush("brush-user-background") :
                Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            // Unlock method
            UnlockInitialization();
        }

        #endregion
    }

    /// <summary>
    /// Pages through a nation tournament's matches by date. RoundDateList and RoundDateIndex
    /// together choose which matches are in ItemControlModelCollection and what the Round label
    /// says.
    /// </summary>
    public class NationTournamentScreen_FixturesControlModel : BaseModel
    {
        #region Properties

        private List<GameNationMatch> _matchList;
        public List<GameNationMatch> MatchList
        {
            get => _matchList;
            set => SetField(ref _matchList, value);
        }

        private List<DateTime> _roundDateList;
        public List<DateTime> RoundDateList
        {
            get => _roundDateList;
            set => SetField(ref _roundDateList, value);
        }

        private int _roundDateIndex;
        public int RoundDateIndex
        {
            get => _roundDateIndex;
            set => SetField(ref _roundDateIndex, value);
        }

        private string _round;
        public string Round
        {
            get => _round;
            set => SetField(ref _round, value);
        }

        private ButtonModel _priorButtonModel;
        public ButtonModel PriorButtonModel
        {
            get => _priorButtonModel;
            set => SetField(ref _priorButtonModel, value);
        }

        private ButtonModel _nextButtonModel;
        public ButtonModel NextButtonModel
        {
            get => _nextButtonModel;
            set => SetField(ref _nextButtonModel, value);
        }

        private SmartCollection<NationTournamentScreen_FixturesControl_ItemControlModel> _itemControlModelCollection;
        public SmartCollection<NationTournamentScreen_FixturesControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// matchList must contain at least one match. InitializeModel reads RoundDateList[0]
        /// without checking, so an empty list fails there.
        /// </summary>
        public NationTournamentScreen_FixturesControlModel(List<GameNationMatch> matchList)
        {
            // Set parameters
            MatchList = matchList;

            // Initialize model
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set non-changing properties
        /// </summary>
        public void InitializeModel()
        {
            // Skip method if it's called more than once
            if (IsInitializationLocked == true) return;

            // Lock method
            LockInitialization();

            // Set round date lists
            RoundDateList = MatchList.Select(x => x.Date).OrderBy(x => x).Distinct().ToList();
            // The loop moves forward past every date earlier than the current date, but it stops
            // at the last entry. For example, with dates d0<d1<d2 and the current date between d1
            // and d2, the index ends at 2. If every date is already past, the index also ends at
            // 2, the last round. If the current date is on or before d0, the index stays at 0.
            RoundDateIndex = 0;
            while (RoundDateList[RoundDateIndex] < GameDatabaseService.Constants.CurrentDate && RoundDateIndex < RoundDateList.Count - 1) RoundDateIndex++;

            // Set buttons model
            PriorButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background"),
            };
            NextButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/RightTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background"),
            };

            // Refresh model
            RefreshModel();

            // Unlock method
            UnlockInitialization();
        }

        /// <summary>
        /// Set changing properties
        /// </summary>
        public void RefreshModel()
        {
            // Skip method if it's called more than once
            if (IsRefreshLocked == true) return;

            // Lock method
            LockRefresh();

            // Set items
            var filteredMatchList = MatchList.Where(x => x.Date == RoundDateList[RoundDateIndex]).ToList();

            // Numbering starts again at 0 for each round, so the light/dark alternation always
            // begins with a light row at the top.
            var i = 0;
            var itemControlModelList = new List<NationTournamentScreen_FixturesControl_ItemControlModel>();
            foreach (var match in filteredMatchList)
            {
                itemControlModelList.Add(new NationTournamentScreen_FixturesControl_ItemControlModel(i, match));
                i++;
            }
            // A new collection is assigned on every refresh, which drops the items from the
            // previous round. The round label that follows reads the type of the first match for
            // this date. Every date in RoundDateList comes from a match, so that match exists. A
            // MainStage match gives a numbered label, using the date index plus one (index 2 shows
            // "3."). Any other type gives the elimination-stage label. Both labels include the
            // date.
            ItemControlModelCollection = new SmartCollection<NationTournamentScreen_FixturesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // Set round
            if (filteredMatchList.First().Type == EGameNationMatch.MainStage) Round = $"{RoundDateIndex + 1}. {GameLanguageService.Get("round")} ({RoundDateList[RoundDateIndex].ToDateString()})";
            else Round = $"{GameLanguageService.Get("elimination_stage")} ({ RoundDateList[RoundDateIndex].ToDateString() })";

            // Unlock method
            UnlockRefresh();
        }

        /// <summary>
        /// Show the prior round
        /// </summary>
        public void PriorButtonClickAction()
        {
            // Check if selected item is at mininum position
            if (RoundDateIndex > 0)
            {
                // This only runs above index 0, so the index never goes negative. RefreshModel
                // then rebuilds the items and the label for the earlier date.
                RoundDateIndex--;
                RefreshModel();
            }
        }
        /// <summary>
        /// Show the next round
        /// </summary>
        public void NextButtonClickAction()
        {
            // Check if selected item is at maximum position
            if (RoundDateIndex < RoundDateList.Count - 1)
            {
                // This only runs below the last index, so RoundDateList[RoundDateIndex] stays in
                // range for the refresh that follows.
                RoundDateIndex++;
                RefreshModel();
            }
        }
        #endregion
    }
}
