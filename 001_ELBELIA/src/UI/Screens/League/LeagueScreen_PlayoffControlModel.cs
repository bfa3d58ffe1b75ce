/*
 * Lays out a playoff bracket as a flat list of club pairs in fixed slot order: slot 0 is the
 * final, slots 1–2 the semi-finals, 3–6 the quarter-finals and 7–14 the round of 16. Each stage
 * takes the clubs whose statistics show a non-zero value for it. A stage is filled only when
 * exactly the expected number of clubs is present; otherwise it is padded with empty pairs so that
 * later slots keep their positions. Only complete pairs become item models, each carrying its slot
 * index, which the item model reads as stage and score.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using static ELBELIA.RT.Extensions;

namespace ELBELIA.UI
{
    public class LeagueScreen_PlayoffControlModel : BaseModel
    {
        public GameLeague League { get => _league; set => SetField(ref _league, value); }

        public List<GameClubStatistics> StatisticsList { get => _statisticsList; set => SetField(ref _statisticsList, value); }
        
        public LeagueScreen_PlayoffControlModel(GameLeague league, List<GameClubStatistics> statisticsList)
        {
            League = league;
            StatisticsList = statisticsList;

            InitializeModel();
        }
        
        #region - BaseModel -

        public SmartCollection<LeagueScreen_PlayoffControl_ItemControlModel> ItemControlModelCollection { get => _itemControlModelCollection; set => SetField(ref _itemControlModelCollection, value); }

        public override void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            var mainStageEnd = GameLeagueService.GetMainStateEnd(League);
            // The title names the playoff, and the subtitle gives the end of the main stage as its
            // start.
            Language = new LanguageModel<string>(GameLanguageService.Get("playoff"), GameLanguageService.Get("playoff_starting") + " " + mainStageEnd.ToDateString());
            
            var firstRoundMatchupList = new List<GameClubStatistics>() { };
            // Clubs with a non-zero P2 are the finalists. The pair is filled only when there are
            // exactly two; otherwise slot 0 stays an empty pair.
            var finalList = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.P2 != 0));
            firstRoundMatchupList.Add(finalList.Count == 2 ? finalList[0] : null);
            firstRoundMatchupList.Add(finalList.Count == 2 ? finalList[1] : null);

            // Ordering by conference first means GroupBy, which keeps first-appearance order,
            // yields the conferences in that order, so their pairs land in predictable slots.
            var semiFinalConferenceList = StatisticsList.Where(x => x.P4 != 0).OrderBy(x => x.Conference).ToList();
            var semiFinalConference = semiFinalConferenceList.GroupBy(x => x.Conference).Select(x => GameClubStatisticsService.OrderStatistics(x, semi_final: true));
            var semiFinalCount = 0;
            // Exactly four semi-finalists are required. Within each conference the ordered clubs
            // are paired first against last: one group of four gives pairs 0–3 and 1–2, while two
            // groups of two give one pair each.
            if (semiFinalConferenceList.Count() == 4)
                foreach (var conference in semiFinalConference)
                {
                    for (int i = 0; i < conference.Count / 2; i++)
                    {
                        firstRoundMatchupList.Add(conference[i]);
                        firstRoundMatchupList.Add(conference[conference.Count - 1 - i]);
                        semiFinalCount++;
                    }
                }
            // Pads the semi-finals to two pairs so the quarter-finals always start at slot 3; when
            // nothing was added, both slots stay empty.
            for (int i = semiFinalCount; i < 2; i++)
            {
                firstRoundMatchupList.Add(null);
                firstRoundMatchupList.Add(null);
            }
            
            var quarterFinalConferenceList = StatisticsList.Where(x => x.P8 != 0).OrderBy(x => x.Conference).ToList();
            var quarterFinalConference = quarterFinalConferenceList.GroupBy(x => x.Conference).Select(x => GameClubStatisticsService.OrderStatistics(x, quarter_final: true));
            var quarterFinalCount = 0;
            if (quarterFinalConferenceList.Count() == 8)
                foreach (var conference in quarterFinalConference)
                {
                    // In conference and division leagues the ordered clubs are paired with their
                    // neighbour, 0–1 then 2–3. Other league types pair first against last, as in
                    // the semi-finals.
                    if (League.Type == EGameLeague.Conferences || League.Type == EGameLeague.Divisions)
                    {
                        for (int i = 0; i < conference.Count; i += 2)
                        {
                            firstRoundMatchupList.Add(conference[i]);
                            firstRoundMatchupList.Add(conference[i + 1]);
                            quarterFinalCount++;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < conference.Count / 2; i++)
                        {
                            firstRoundMatchupList.Add(conference[i]);
                            firstRoundMatchupList.Add(conference[conference.Count - 1 - i]);
                            quarterFinalCount++;
                        }
                    }
                }
            // Brings the quarter-finals to four pairs so the round of 16 starts at slot 7.
            for (int i = quarterFinalCount; i < 4; i++)
            {
                firstRoundMatchupList.Add(null);
                firstRoundMatchupList.Add(null);
            }
            
            var roundOf16ConferenceList = StatisticsList.Where(x => x.P16 != 0).OrderBy(x => x.Conference).ToList();
            // Ordered with the half_final option, matching the half_final label the item model
            // uses for slots 7 to 14.
            var roundOf16Conference = roundOf16ConferenceList.GroupBy(x => x.Conference).Select(x => GameClubStatisticsService.OrderStatistics(x, half_final: true));
            var roundOf16Count = 0;
            if (roundOf16ConferenceList.Count() == 16)
                foreach (var conference in roundOf16Conference)
                {
                    if (League.Type == EGameLeague.Conferences || League.Type == EGameLeague.Divisions)
                    {
                        for (int i = 0; i < conference.Count; i += 2)
                        {
                            firstRoundMatchupList.Add(conference[i]);
                            firstRoundMatchupList.Add(conference[i + 1]);
                            roundOf16Count++;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < conference.Count / 2; i++)
                        {
                            firstRoundMatchupList.Add(conference[i]);
                            firstRoundMatchupList.Add(conference[conference.Count - 1 - i]);
                            roundOf16Count++;
                        }
                    }
                }
            // Pads to eight pairs, giving 15 pairs (30 entries) in all.
            for (int i = roundOf16Count; i < 8; i++)
            {
                firstRoundMatchupList.Add(null);
                firstRoundMatchupList.Add(null);
            }

            var index = 0;
            var itemControlModelList = new List<LeagueScreen_PlayoffControl_ItemControlModel>() { };
            // Index advances for every pair, including skipped incomplete ones, so each item keeps
            // its slot number. A missing final still leaves the semi-finals at indices 1 and 2.
            for (int i = 0; i < firstRoundMatchupList.Count; i += 2)
            {
                if (firstRoundMatchupList[i] != null && firstRoundMatchupList[i + 1] != null)
                {
                    itemControlModelList.Add(new LeagueScreen_PlayoffControl_ItemControlModel(index, firstRoundMatchupList[i], firstRoundMatchupList[i + 1]));
                }
                index++;
            }

            ItemControlModelCollection = new();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // Follows whether no complete pair exists. This is the case when no club has a
            // non-zero P2, P4, P8 or P16.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();
            
            UnlockInitialization();
        }
        #endregion

        #region - Private properties -

        private GameLeague _league;

        private List<GameClubStatistics> _statisticsList;
        
        private SmartCollection<LeagueScreen_PlayoffControl_ItemControlModel> _itemControlModelCollection;
        
        #endregion
    }
}
