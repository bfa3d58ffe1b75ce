/*
 * Lays out a club tournament's knockout bracket of up to fifteen ties: one final, two semi-finals,
 * four quarter-finals and eight ties in the sixteen-club round. InitializeModel groups clubs by
 * the round they reached (the P2, P4, P8 and P16 counters), orders each group and pairs the clubs
 * into a flat list of 30 slots, filling incomplete rounds with nulls. It then reads the slots two
 * at a time, gives each pair a running position that the item model maps back to its round, and
 * skips pairs with a null side.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT.Database.Common;
    using ELBELIA.RT.Database.Entities;
    using ELBELIA.RT.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public class ClubTournamentScreen_PlayoffControlModel : BaseModel {
        #region Bindable Properties

        public List<GameClubStatistics> StatisticsList {
            get => _statisticsList;
            set => SetField(ref _statisticsList, value);
        }
        List<GameClubStatistics> _statisticsList;

        public EGameClubTournament Tournament {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }
        EGameClubTournament _tournament;

        public SmartCollection<ClubTournamentScreen_PlayoffControl_ItemControlModel> ItemControlModelCollection {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }
        SmartCollection<ClubTournamentScreen_PlayoffControl_ItemControlModel> _itemControlModelCollection;
        #endregion

        public ClubTournamentScreen_PlayoffControlModel(List<GameClubStatistics> statisticsList, EGameClubTournament tournament) {
            StatisticsList = statisticsList;
            Tournament = tournament;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = (GameLanguageService.Get("playoff"), GameLanguageService.Get("playoff_not_started"));

            var playoffStatisticsList = new List<GameClubStatistics>();
            // Clubs with a non-zero P2 form the final; a tie is built only when exactly two clubs
            // qualify, otherwise both slots stay null. Each round passes a different flag set to
            // OrderStatistics.
            var finalType = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.P2 != 0), false, false, false, false, false);
            playoffStatisticsList.Add(finalType.Count == 2 ? finalType[0] : null);
            playoffStatisticsList.Add(finalType.Count == 2 ? finalType[1] : null);

            // A complete semi-final round needs exactly four clubs, paired first against last and
            // moving inward: ordered A, B, C, D gives A–D and then B–C.
            var semiFinalType = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.P4 != 0), true, false, false, false, false).ToList();
            int semiFinalCount = 0;
            if (semiFinalType.Count() == 4) {
                for (var i = 0; i < semiFinalType.Count / 2; i++) {
                    playoffStatisticsList.Add(semiFinalType[i]);
                    playoffStatisticsList.Add(semiFinalType[semiFinalType.Count - 1 - i]);
                    semiFinalCount++;
                }
            }
            // Any semi-final pair not filled above becomes two nulls, so the quarter-finals always
            // start at slot 6 whatever happened here.
            for (var i = semiFinalCount; i < 2; i++) {
                playoffStatisticsList.Add(null);
                playoffStatisticsList.Add(null);
            }

            var quarterFinalType = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.P8 != 0), false, true, false, false, false).ToList();
            int quarterFinalCount = 0;
            // Eight clubs give the pairs 0–7, 1–6, 2–5 and 3–4, in that order; any other count
            // leaves the whole round as four null pairs.
            if (quarterFinalType.Count() == 8) {
                for (var i = 0; i < quarterFinalType.Count / 2; i++) {
                    playoffStatisticsList.Add(quarterFinalType[i]);
                    playoffStatisticsList.Add(quarterFinalType[quarterFinalType.Count - 1 - i]);
                    quarterFinalCount++;
                }
            }
            for (var i = quarterFinalCount; i < 4; i++) {
                playoffStatisticsList.Add(null);
                playoffStatisticsList.Add(null);
            }

            var halfFinalType = GameClubStatisticsService.OrderStatistics(StatisticsList.Where(x => x.P16 != 0), false, false, true, false, false).ToList();
            int halfFinalCount = 0;
            // The sixteen-club round uses the same first-against-last pairing and fills slots 14
            // to 29.
            if (halfFinalType.Count() == 16) {
                for (var i = 0; i < halfFinalType.Count / 2; i++) {
                    playoffStatisticsList.Add(halfFinalType[i]);
                    playoffStatisticsList.Add(halfFinalType[halfFinalType.Count - 1 - i]);
                    halfFinalCount++;
                }
            }
            for (var i = halfFinalCount; i < 8; i++) {
                playoffStatisticsList.Add(null);
                playoffStatisticsList.Add(null);
            }


            var order = 0;
            var itemControlModelList = new List<ClubTournamentScreen_PlayoffControl_ItemControlModel>();
            // order advances on every pair, even a skipped one, so position 0 is always the final,
            // 1–2 the semi-finals, 3–6 the quarter-finals and 7–14 the sixteen-club round. The
            // item model relies on these ranges for its label and result.
            for (var i = 0; i < playoffStatisticsList.Count; i += 2) {
                if (playoffStatisticsList[i] != null && playoffStatisticsList[i + 1] != null) {
                    itemControlModelList.Add(new ClubTournamentScreen_PlayoffControl_ItemControlModel(order, playoffStatisticsList[i], playoffStatisticsList[i + 1]));
                }
                order++;
            }

            ItemControlModelCollection = new SmartCollection<ClubTournamentScreen_PlayoffControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // With no complete pair anywhere the bracket is empty, and the alternative controls
            // are shown instead.
            AlternativeControlsVisibility = ItemControlModelCollection.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            UnlockInitialization();
        }
    }
}
