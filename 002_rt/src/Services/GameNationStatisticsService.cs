/*
 * Keeps each nation's World Championship standings row for the current season. It creates empty
 * rows for participating nations, adds regular-stage results to the row's counters, moves playoff
 * results through the round fields, and sorts rows into tables. Rows are looked up by tournament,
 * nation and current season year and changed in place. In the playoff fields, a negative value
 * selects the round that records the next result, checked final first and quarterfinal last.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameNationStatisticsService
    {
        public static void CreateEmptyStatisticsForAll()
        {
            var nationList = Database.GameDatabaseService.GetNationList();
            var statisticsList = new List<GameNationStatistics>();
            foreach (var nation in nationList)
            {
                // Nations with no tournament set get no row. All new rows are inserted in one
                // batch after the loop.
                if (nation.WorldChampionshipTournament != EGameNationTournament.NotSet)
                {
                    var statistics = new GameNationStatistics
                    {
                        SeasonYear = Database.GameDatabaseService.Constants.CurrentSeasonYear,
                        Tournament = nation.WorldChampionshipTournament,
                        TournamentGroup = nation.WorldChampionshipTournamentGroup,
                        Nation = nation
                    };
                    statisticsList.Add(statistics);
                }
            }
            Database.GameDatabaseService.InsertNationStatisticsList(statisticsList);
        }

        /// <summary>
        /// Every counter defaults to 0, so callers pass only what changes. Values are added, not
        /// set, so calling twice for one game counts it twice.
        /// </summary>
        public static void UpdateStatisticsRegular(EGameNationTournament tournament, GameNation nation, int gp = 0, int w = 0, int otw = 0, int otl = 0, int l = 0, int gf = 0, int ga = 0, int tp = 0)
        {
            var statistics = Database.GameDatabaseService.GetNationStatistics(tournament, nation, Database.GameDatabaseService.Constants.CurrentSeasonYear);
            statistics.GP += gp;
            statistics.W += w;
            statistics.OTW += otw;
            statistics.OTL += otl;
            statistics.L += l;
            statistics.GF += gf;
            statistics.GA += ga;
            statistics.TP += tp;
        }

        public static void UpdateStatisticsPlayoff(EGameNationTournament tournament, GameNation nation, int w = 0, int l = 0)
        {
            var statistics = Database.GameDatabaseService.GetNationStatistics(tournament, nation, Database.GameDatabaseService.Constants.CurrentSeasonYear);
            // In the final the winner gets P2A_W 1 and IsFirst, the loser gets P2A_L 1 and
            // IsSecond, and a user message names the winner's Id, or an empty string if the Id is
            // null.
            if (statistics.P2A < 0)
            {
                statistics.P2A_W += w;
                statistics.P2A_L += l;
                statistics.IsFirst = statistics.P2A_W == 1;
                statistics.IsSecond = statistics.P2A_L == 1;
                if (statistics.IsFirst)
                {
                    Database.GameDatabaseService.InsertUserMessage(EGameUserMessageType.WorldChampionshipWinner, "message-world_championship_winner", new[] { statistics.Nation.Id ?? "" });
                }
            }
            else if (statistics.P2B < 0) // bronzos rungtynes
            {
                statistics.P2B_W += w;
                statistics.P2B_L += l;
                // Only the bronze-game winner is flagged; the loser just gets P2B_L raised.
                statistics.IsThird = statistics.P2B_W == 1;
            }
            else if (statistics.P4 < 0)
            {
                statistics.P4_W += w;
                statistics.P4_L += l;
                // The semifinal winner moves on to the final and the loser to the bronze game,
                // both carrying the absolute P4 value. A P4 of -2 gives the winner P2A = 2 and the
                // loser P2B = 2.
                if (statistics.P4_W == 1)
                {
                    statistics.P2A = System.Math.Abs(statistics.P4);
                }
                if (statistics.P4_L == 1)
                {
                    statistics.P2B = System.Math.Abs(statistics.P4);
                }
            }
            else if (statistics.P8 < 0) // ketvirtfinalis
            {
                statistics.P8_W += w;
                statistics.P8_L += l;
                // A quarterfinal winner gets P4 set to the absolute P8 value; a loser gets P4 = 0.
                statistics.P4 = statistics.P8_W == 1 ? System.Math.Abs(statistics.P8) : 0;
            }
        }

        /// <summary>
        /// The flags are checked in the order final, semifinal, quarterfinal, and the first true
        /// one decides. Semifinal and quarterfinal tables sort by P4 or P8 ascending, so -1 comes
        /// before 0, before the usual points, goal-difference and wins keys. The final table breaks
        /// ties by Id and the default table by nation quality, highest first.
        /// </summary>
        public static List<GameNationStatistics> OrderStatistics(this IEnumerable<GameNationStatistics> statisticsList, bool final = false, bool semi_final = false, bool quarter_final = false)
        {
            if (final)
            {
                return statisticsList.OrderByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();
            }
            else if (semi_final)
            {
                return statisticsList.OrderBy(x => x.P4).ThenByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();
            }
            else if (quarter_final)
            {
                return statisticsList.OrderBy(x => x.P8).ThenByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();
            }
            else
            {
                return statisticsList.OrderByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenByDescending(x => x.Nation.Quality).ToList();
            }
        }
    }
}
