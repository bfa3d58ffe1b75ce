/*
 * Pages through a tournament's fixtures one match date at a time. The distinct match dates are
 * sorted into RoundDateList, and RoundDateIndex points at the date on display. RefreshModel
 * rebuilds the match item models and the round caption for that date. The prior and next actions
 * move the index within the list bounds and refresh.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
    public class ClubTournamentScreen_FixturesControlModel : BaseModel
    {
        private List<GameClubMatch> _matchList;
        /// <summary>
        /// Distinct match dates in ascending order, each treated as one round.
        /// </summary>
        private List<System.DateTime> _roundDateList;

        /// <summary>
        /// Index into RoundDateList of the round on display, kept between 0 and Count - 1 by the
        /// click actions.
        /// </summary>
        private int _roundDateIndex;
        private string _round;
        private ButtonModel _priorButtonModel;
        private ButtonModel _nextButtonModel;
        private SmartCollection<ClubTournamentScreen_FixturesControl_ItemControlModel> _itemControlModelCollection;

        public List<GameClubMatch> MatchList
        {
            get => _matchList;
            set => SetField(ref _matchList, value, nameof(MatchList));
        }
        public List<System.DateTime> RoundDateList
        {
            get => _roundDateList;
            set => SetField(ref _roundDateList, value, nameof(RoundDateList));
        }

        public int RoundDateIndex
        {
            get => _roundDateIndex;
            set => SetField(ref _roundDateIndex, value, nameof(RoundDateIndex));
        }
        public string Round
        {
            get => _round;
            set => SetField(ref _round, value, nameof(Round));
        }
        public ButtonModel PriorButtonModel
        {
            get => _priorButtonModel;
            set => SetField(ref _priorButtonModel, value, nameof(PriorButtonModel));
        }
        public ButtonModel NextButtonModel
        {
            get => _nextButtonModel;
            set => SetField(ref _nextButtonModel, value, nameof(NextButtonModel));
        }
        public SmartCollection<ClubTournamentScreen_FixturesControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection));
        }

        public ClubTournamentScreen_FixturesControlModel(List<GameClubMatch> matchList)
        {
            MatchList = matchList;

            InitializeModel();
        }
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // Sorting before Distinct keeps the dates ascending, because Distinct yields first
            // occurrences in input order.
            RoundDateList = MatchList
                .Select(x => x.Date)
                .OrderBy(x => x)
                .Distinct()
                .ToList();

            // Starts at the first round dated on or after the game's current date, or at the last
            // round if every round is earlier. For example, with rounds on 1, 15 and 29 September
            // and a current date of 20 September, the index stops at 2. An empty match list makes
            // RoundDateList[0] throw.
            RoundDateIndex = 0;
            while (RoundDateList[RoundDateIndex] < ELBELIA.RT.Database.GameDatabaseService.Constants.CurrentDate && RoundDateIndex < RoundDateList.Count - 1) RoundDateIndex++;

            // Both arrow buttons use the widget header brush as both DarkBrush and LightBrush.
            PriorButtonModel = new ButtonModel()
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", System.UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background"),
            };
            NextButtonModel = new ButtonModel()
            {
                Icon = new System.Uri("/Resources/Graphics/Icons/White/RightTinyArrow_128x128.png", System.UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-widget-header-background"),
                LightBrush = ColorTheme.GetBrush("brush-widget-header-background"),
            };

            RefreshModel();

            UnlockInitialization();
        }
        public void RefreshModel()
        {
            if (IsRefreshLocked) return;
            LockRefresh();

            // Matches are selected by exact DateTime equality with the round's date, so the time
            // of day must match as well.
            List<GameClubMatch> currentRoundMatchList = MatchList.Where(x => x.Date == RoundDateList[RoundDateIndex]).ToList();

            int index = 0;
            List<ClubTournamentScreen_FixturesControl_ItemControlModel> tempList = new List<ClubTournamentScreen_FixturesControl_ItemControlModel>();
            foreach (var it in currentRoundMatchList)
            {
                // Each item receives its zero-based position within the round together with its
                // match.
                tempList.Add(new ClubTournamentScreen_FixturesControl_ItemControlModel(index, it));
                index++;
            }

            ItemControlModelCollection = new SmartCollection<ClubTournamentScreen_FixturesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(tempList);

            // The caption depends on the round's first match. A MainStage match gives a numbered
            // round: index 2 shows "3. " followed by the localized "round" text and the date. Any
            // other type shows the localized "elimination_stage" text and the date. First always
            // finds a match here, because every date in RoundDateList comes from MatchList.
            if (currentRoundMatchList.First().Type == ELBELIA.RT.Database.Common.EGameClubMatch.MainStage)
            {
                Round = $"{RoundDateIndex + 1}. {ELBELIA.RT.Services.GameLanguageService.Get("round")} ({RoundDateList[RoundDateIndex].ToDateString()})";
            }
            else
            {
                Round = $"{ELBELIA.RT.Services.GameLanguageService.Get("elimination_stage")} ({RoundDateList[RoundDateIndex].ToDateString()})";
            }

            UnlockRefresh();
        }

        /// <summary>
        /// Steps back one round and refreshes; at index 0 nothing happens.
        /// </summary>
        public void PriorButtonClickAction()
        {
            if (RoundDateIndex > 0)
            {
                RoundDateIndex--;
                RefreshModel();
            }
        }
        /// <summary>
        /// Steps forward one round and refreshes; at the last index nothing happens.
        /// </summary>
        public void NextButtonClickAction()
        {
            if (RoundDateIndex < RoundDateList.Count - 1)
            {
                RoundDateIndex++;
                RefreshModel();
            }
        }
    }
}
