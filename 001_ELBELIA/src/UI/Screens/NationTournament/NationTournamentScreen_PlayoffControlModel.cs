/*
 * Builds the playoff bracket for a nation tournament from its statistics entries. Entries are
 * grouped by which playoff round field is non-zero: P2A, P2B, P4 and P8. Each group is sorted and
 * laid out as a fixed list of sixteen slots. A round that does not have exactly its expected
 * number of entries is filled with nulls. The slots are then read in pairs, and a matchup item is
 * created only for pairs where both slots are filled. The visibility of the alternative controls
 * depends on whether any matchup was produced.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.UI
{
    public class NationTournamentScreen_PlayoffControlModel : BaseModel
    {
        #region Properties

        private List<GameNationStatistics> _statisticsList;
        public List<GameNationStatistics> StatisticsList
        {
            get => _statisticsList;
            set => SetField(ref _statisticsList, value);
        }

        private EGameNationTournament _tournament;
        public EGameNationTournament Tournament
        {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }

        private SmartCollection<NationTournamentScreen_PlayoffControl_ItemControlModel> _itemControlModelCollection;
        public SmartCollection<NationTournamentScreen_PlayoffControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        #endregion

        #region Constructors

        public NationTournamentScreen_PlayoffControlModel(List<GameNationStatistics> statisticsList, EGameNationTournament tournament)
        {
            // Set parameters
            StatisticsList = statisticsList;
            Tournament = tournament;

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

            // Set language
            Language = (GameLanguageService.Get("playoff"), Tournament == EGameNationTournament.WorldChampionship_Group_AB ? GameLanguageService.Get("playoff_not_started") : GameLanguageService.Get("no_playoff"));

            // The slots are ordered so that each pair is one matchup. Slots 0-1 are P2A, 2-3 are
            // P2B, 4-7 are the two P4 pairs and 8-15 are the four P8 pairs. That makes eight pairs
            // in total, whatever the input.
            var statisticsList = new List<GameNationStatistics>();

            // Filter P2A
            {
                var p2List = StatisticsList.Where(x => x.P2A != 0).OrderStatistics(false).ToList();
                statisticsList.Add(p2List.Count == 2 ? p2List[0] : null);
                statisticsList.Add(p2List.Count == 2 ? p2List[1] : null);
            }

            // Filter P2B
            {
                var p2List = StatisticsList.Where(x => x.P2B != 0).OrderStatistics(false).ToList();
                statisticsList.Add(p2List.Count == 2 ? p2List[0] : null);
                statisticsList.Add(p2List.Count == 2 ? p2List[1] : null);
            }

            // Filter P4
            {
                // The P4 round is used only when exactly four entries have a non-zero P4. In that
                // case the loop adds the sorted entries two at a time, giving p2Count 2, and the
                // padding loop adds nothing. With any other count p2Count stays 0, and the padding
                // loop adds two null pairs.
                var p2List = StatisticsList.Where(x => x.P4 != 0).OrderStatistics(false, true).ToList();
                var p2Count = 0;
                if (p2List.Count == 4)
                {
                    for (var x = 0; x < p2List.Count; x += 2)
                    {
                        statisticsList.Add(p2List[x + 0]);
                        statisticsList.Add(p2List[x + 1]);
                        p2Count++;
                    }
                }
                for(var x = p2Count; x < 2; x++)
                {
                    statisticsList.Add(null);
                    statisticsList.Add(null);
                }
            }

            // Filter P8
            {
                // The P8 round works the same way with eight entries. p2Count reaches 4 when all
                // eight are present, otherwise four null pairs are added.
                var p2List = StatisticsList.Where(x => x.P8 != 0).OrderStatistics(false, false, true).ToList();
                var p2Count = 0;
                if (p2List.Count() == 8)
                {
                    for (var x = 0; x < p2List.Count; x += 2)
                    {
                        statisticsList.Add(p2List[x + 0]);
                        statisticsList.Add(p2List[x + 1]);
                        p2Count++;
                    }
                }
                for (var x = p2Count; x < 4; x++)
                {
                    statisticsList.Add(null);
                    statisticsList.Add(null);
                }
            }

            // Create objects
            var order = 0;
            var itemControlModelList = new List<NationTournamentScreen_PlayoffControl_ItemControlModel>();
            // order goes up for every pair, including skipped ones, so each item keeps its fixed
            // bracket position from 0 to 7. For example, if P4 has three entries, positions 2 and
            // 3 are not created and the P8 matchups still get positions 4 to 7.
            for (var x = 0; x < statisticsList.Count; x += 2)
            {
                if (statisticsList[x] != null && statisticsList[x + 1] != null) itemControlModelList.Add(new NationTournamentScreen_PlayoffControl_ItemControlModel(order, statisticsList[x], statisticsList[x + 1]));
                order++;
            }
            ItemControlModelCollection = new SmartCollection<NationTournamentScreen_PlayoffControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();

            // Lock method
            UnlockInitialization();
        }

        #endregion
    }
}
