/*
 * Shows a league's fixtures one match date at a time. The constructor stores the whole match list.
 * InitializeModel then derives the sorted distinct dates and picks the first date not earlier than
 * the game's current date. RefreshModel rebuilds the row models and the heading for the selected
 * date, and the prior and next actions move RoundDateIndex within the date list and call it again.
 * RoundDateList is built only during initialization, so it reflects the match list present at that
 * point.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using static ELBELIA.RT.Extensions;

namespace ELBELIA.UI
{
    public class LeagueScreen_FixturesControlModel : BaseModel
    {
        public List<GameClubMatch> MatchList { get => _matchList; set => SetField(ref _matchList, value); }

        /// <summary>
        /// Distinct match dates in ascending order; every entry is the Date of at least one match
        /// in MatchList, which RefreshModel relies on.
        /// </summary>
        public List<DateTime> RoundDateList { get => _roundDateList; set => SetField(ref _roundDateList, value); }

        /// <summary>
        /// Position in RoundDateList of the date on screen, kept between 0 and Count - 1 by the
        /// initial search and by both button actions.
        /// </summary>
        public int RoundDateIndex { get => _roundDateIndex; set => SetField(ref _roundDateIndex, value); }

        public string Round { get => _round; set => SetField(ref _round, value); }

        public LeagueScreen_FixturesControlModel(List<GameClubMatch> matchList)
        {
            MatchList = matchList;

            InitializeModel();
        }
        
        #region - BaseModel -

        public ButtonModel PriorButtonModel { get => _priorButtonModel; set => SetField(ref _priorButtonModel, value); }

        public ButtonModel NextButtonModel { get => _nextButtonModel; set => SetField(ref _nextButtonModel, value); }

        public SmartCollection<LeagueScreen_FixturesControl_ItemControlModel> ItemControlModelCollection { get => _itemControlModelCollection; set => SetField(ref _itemControlModelCollection, value); }

        public override void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            // Sorting before Distinct is enough, because Distinct keeps the first occurrence of
            // each value in sequence order. MatchList must hold at least one match, or the lookup
            // below has no element 0.
            RoundDateList = MatchList.Select(x => x.Date).OrderBy(x => x).Distinct().ToList();

            RoundDateIndex = 0;
            // Advances to the first date not earlier than the current date, and stops at the last
            // date if all dates are past. With dates on days 1, 8 and 15 and current day 10, the
            // index goes 0, 1, 2 and stops at day 15; with current day 20 it also stops at 2, the
            // last entry. The bound check comes second, but the index never passes Count - 1, so
            // the lookup stays in range.
            while (RoundDateList[RoundDateIndex] < GameDatabaseService.Constants.CurrentDate && RoundDateIndex < RoundDateList.Count - 1)
            {
                RoundDateIndex++;
            }

            PriorButtonModel = new()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background")
            };
            NextButtonModel = new()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/RightTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background")
            };
            
            // Fills the rows and heading for the chosen date, so the first view is ready as soon
            // as construction returns.
            RefreshModel();
            
            UnlockInitialization();
        }
        
        public override void RefreshModel()
        {
            if (IsRefreshLocked) { return; }
            LockRefresh();
            
            // Never empty, since every date in RoundDateList was taken from a match in MatchList;
            // First() below depends on this.
            var matchList = MatchList.Where(x => x.Date == RoundDateList[RoundDateIndex]).ToList();

            var index = 0;
            var itemControlModelList = new List<LeagueScreen_FixturesControl_ItemControlModel>() { };
            foreach (var match in matchList)
            {
                // The running position is passed so each row can alternate its background.
                itemControlModelList.Add(new LeagueScreen_FixturesControl_ItemControlModel(index, match));
                index++;
            }
            
            // A new collection replaces the previous one, so no row from the earlier date remains.
            ItemControlModelCollection = new();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // Only the first match's type sets the heading. Main-stage dates show a round number
            // of RoundDateIndex + 1 (index 2 gives round 3) and the date; any other type shows the
            // elimination stage text and the date.
            if (matchList.First().Type == EGameClubMatch.MainStage)
            {
                Round = String.Format("{0}. {1} ({2})", RoundDateIndex + 1, GameLanguageService.Get("round"), RoundDateList[RoundDateIndex].ToDateString());
            }
            else
            {
                Round = $"{GameLanguageService.Get("elimination_stage")} ({RoundDateList[RoundDateIndex].ToDateString()})";
            }
            
            UnlockRefresh();
        }
        #endregion

        #region - Actions -

        public void PriorButtonClickAction()
        {
            // At the first date nothing changes and no refresh runs; the next action mirrors this
            // at the last date.
            if (RoundDateIndex > 0)
            {
                RoundDateIndex--;
                RefreshModel();
            }
        }

        public void NextButtonClickAction()
        {
            if (RoundDateIndex < RoundDateList.Count - 1)
            {
                RoundDateIndex++;
                RefreshModel();
            }
        }
        #endregion

        #region - Private properties -

        private List<GameClubMatch> _matchList;

        private List<DateTime> _roundDateList;

        private int _roundDateIndex;

        private string _round;
        
        private ButtonModel _priorButtonModel;

        private ButtonModel _nextButtonModel;

        private SmartCollection<LeagueScreen_FixturesControl_ItemControlModel> _itemControlModelCollection;
        
        #endregion
    }
}
