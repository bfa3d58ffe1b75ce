/*
 * Runs one club tournament over a season. First, clubs from last season's league statistics are
 * placed into groups, one from each of four pools. Then each group gets a six-round double
 * round-robin of fixtures. Finally, each knockout round is scheduled from the tournament
 * statistics. AssignClubsToTournaments sets each club's tournament group.
 * ScheduleClubTournamentMainStageMatches reads those groups back through GameDatabaseService and
 * inserts the fixtures. CheckAndScheduleClubTournament compares the current date with offsets from
 * the start date to decide what to do. The shared state is the statistics records' P16, P8, P4 and
 * P2 values: a positive value marks a club waiting for that round, and the values are negated once
 * the round is scheduled.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable ForCanBeConvertedToForeach

namespace ELBELIA.RT.Services
{
    public static class GameClubTournamentService
    {
        // Playoff wins

        public static int GetPlayoffWins(EGameClubTournament tournament)
        {
            // Only ChampionsLeague has a playoff win count. Any other value ends in the exception
            // below rather than a default.
            if (tournament == EGameClubTournament.ChampionsLeague)
            {
                return 1;
            }

            throw new NotSupportedException($"Value [{tournament}] is not supported!");
        }

        // Prize money

        public static int GetPrizeMoney(EGameClubTournament tournament)
        {
            // Unlike the other lookups, an unsupported tournament here yields 0 instead of
            // throwing. Callers therefore get no prize rather than an error.
            if (tournament == EGameClubTournament.ChampionsLeague)
            {
                return 50000;
            }

            return 0;
        }

        // Tournament start date

        public static DateTime GetClubTournamentStartDate(EGameClubTournament tournament)
        {
            // Champions League: first Wednesday from October 1st

            if (tournament == EGameClubTournament.ChampionsLeague)
            {
                // Starts at October 1 of the current season year and steps a day at a time, so the
                // result always falls between October 1 and October 7. For example, if October 1
                // is a Friday, five steps land on Wednesday October 6; if October 1 is itself a
                // Wednesday, it is returned unchanged.
                var date = new DateTime(GameDatabaseService.Constants.CurrentSeasonYear, 10, 1);
                while (date.DayOfWeek != DayOfWeek.Wednesday)
                {
                    date = date.AddDays(1);
                }

                return date;
            }

            throw new NotSupportedException($"Value [{tournament}] is not supported!");
        }

        // Schedule tournament matches in the main stage

        /// <summary>
        /// Main stage, CL-32<br />
        /// Match schedule: weekly from the start date<br />
        /// 6 rounds, 12 matches per group of 4 clubs
        /// </summary>
        public static void ScheduleClubTournamentsMainStageMatches()
        {
            // Uses the computed Wednesday start date for the Champions League. This is the same
            // date that CheckAndScheduleClubTournament later uses as the base for its playoff
            // offsets.
            ScheduleClubTournamentMainStageMatches(EGameClubTournament.ChampionsLeague, GetClubTournamentStartDate(EGameClubTournament.ChampionsLeague));
        }

        /// <summary>
        /// Main stage, CL-32<br />
        /// Match schedule: weekly from the start date<br />
        /// 6 rounds, 12 matches per group of 4 clubs
        /// </summary>
        public static void ScheduleClubTournamentMainStageMatches(EGameClubTournament tournament, DateTime startDate)
        {
            var tournamentMatches = new List<GameClubMatch>();
            if (tournament == EGameClubTournament.ChampionsLeague)
            {
                // Enum.GetValues returns the group values sorted by their underlying value. Every
                // group except NotSet gets its own set of fixtures.
                var groupList = (EGameTournamentGroup[])Enum.GetValues(typeof(EGameTournamentGroup));
                for (var n = 0; n < groupList.Length; n++)
                {
                    if (groupList[n] != EGameTournamentGroup.NotSet)
                    {
                        // Each group is expected to hold at least four clubs, because positions 0
                        // to 3 are indexed directly; a smaller group throws. The shuffle
                        // randomizes which club lands in which position, and so which pairings and
                        // home sides it gets.
                        var tournamentClubList = GameDatabaseService.GetChampionsLeagueClubList(groupList[n]).ToList();
                        tournamentClubList.Shuffle(GameRandomService.GetRandomizer());

                        // The twelve fixtures form a double round-robin in which every club plays
                        // once a week. Each pair meets twice with home and away swapped: 0-3 on
                        // day 0 and 3-0 on day 21, 2-0 on day 7 and 0-2 on day 28, 0-1 on day 14
                        // and 1-0 on day 35. The last round is on day 35, which is why the playoff
                        // check waits until after day 35.
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[0], tournamentClubList[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(00)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[1], tournamentClubList[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(00)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[2], tournamentClubList[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(07)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[3], tournamentClubList[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(07)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[0], tournamentClubList[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(14)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[2], tournamentClubList[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(14)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[3], tournamentClubList[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(21)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[2], tournamentClubList[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(21)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[0], tournamentClubList[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(28)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[1], tournamentClubList[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(28)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[1], tournamentClubList[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(35)));
                        tournamentMatches.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.MainStage, tournamentClubList[3], tournamentClubList[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(35)));
                    }
                }
            }

            // For a tournament other than ChampionsLeague, the list is still passed here, but it
            // is empty.
            GameDatabaseService.InsertClubMatchList(tournamentMatches);
        }

        // Manage tournament matches

        public static void CheckAndScheduleClubTournaments()
        {
            CheckAndScheduleClubTournament(EGameClubTournament.ChampionsLeague);
        }

        // Manage tournament matches

        public static void CheckAndScheduleClubTournament(EGameClubTournament tournament)
        {
            // The start date is computed before the tournament test, so an unsupported tournament
            // throws NotSupportedException here instead of being skipped.
            var tournamentStartDate = GetClubTournamentStartDate(tournament);
            // Nothing happens before the start date. From that day on, every call hands over to
            // the playoff check, which has its own later date threshold.
            if (tournament == EGameClubTournament.ChampionsLeague && GameDatabaseService.Constants.CurrentDate >= tournamentStartDate)
            {
                CheckAndScheduleClubTournamentPlayoff(tournament, tournamentStartDate);
            }
        }

        // Manage tournament matches

        public static void CheckAndScheduleClubTournamentPlayoff(EGameClubTournament tournament, DateTime startDate)
        {
            // Strictly after day 35 means day 36 or later, once the final group round has been
            // played.
            if (tournament == EGameClubTournament.ChampionsLeague && GameDatabaseService.Constants.CurrentDate > startDate.AddDays(35))
            {
                // Holds every statistics record for this tournament and season. The playoff flags
                // are read and rewritten on these records.
                var tournamentStatistics = GameDatabaseService.GetClubStatisticsList(tournament, GameDatabaseService.Constants.CurrentSeasonYear);

                // Each group's records are sorted with OrderStatistics. Indices 0 and 1 are then
                // taken as the top two, so each group needs at least two records on day 36. The
                // five boolean arguments differ from call to call further down; here all are
                // false.
                var tournamentGroupStatisticsList1 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.A), false, false, false, false, false);
                var tournamentGroupStatisticsList2 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.B), false, false, false, false, false);
                var tournamentGroupStatisticsList3 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.C), false, false, false, false, false);
                var tournamentGroupStatisticsList4 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.D), false, false, false, false, false);
                var tournamentGroupStatisticsList5 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.E), false, false, false, false, false);
                var tournamentGroupStatisticsList6 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.F), false, false, false, false, false);
                var tournamentGroupStatisticsList7 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.G), false, false, false, false, false);
                var tournamentGroupStatisticsList8 = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.Tournament == EGameClubTournament.ChampionsLeague && x.TournamentGroup == EGameTournamentGroup.H), false, false, false, false, false);

                // Check if playoff has already ended
                if (tournamentStatistics.Any(x => x.IsWinner))
                {
                    return;
                }

                // Qualify the top two clubs of each group for the round of 16
                if (GameDatabaseService.Constants.CurrentDate == startDate.AddDays(36))
                {
                    for (var n = 0; n < 2; n++)
                    {
                        // Eight groups times two clubs gives sixteen records with P16 equal to 1.
                        // This matches the count of 16 checked further down in the same call.
                        tournamentGroupStatisticsList1[n].P16 = 1;
                        tournamentGroupStatisticsList2[n].P16 = 1;
                        tournamentGroupStatisticsList3[n].P16 = 1;
                        tournamentGroupStatisticsList4[n].P16 = 1;
                        tournamentGroupStatisticsList5[n].P16 = 1;
                        tournamentGroupStatisticsList6[n].P16 = 1;
                        tournamentGroupStatisticsList7[n].P16 = 1;
                        tournamentGroupStatisticsList8[n].P16 = 1;
                    }
                }

                var playoffTournamentList = new List<GameClubMatch>();
                // The rounds are tested from the final backwards. When more than one count
                // matches, the latest round is the one scheduled. A round fires only when exactly
                // the required number of records have a positive flag for it: 2, 4, 8 or 16.
                if (tournamentStatistics.Count(x => x.P2 > 0) == 2)
                {
                    // Orders the two finalists and plays them on day 63, one week after the
                    // semi-finals. The club ordered first is listed first in the match.
                    var playoffClubList = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.P2 > 0), false, false, false, false, false).Select(x => x.Club).ToList();
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[0], playoffClubList[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(63)));
                    // Multiplying by -1 turns every positive P2 negative and leaves zeros at zero.
                    // On the next call the count of positive P2 is 0, so the final is not
                    // scheduled again. The values stay non-zero, and AssignClubsToTournaments
                    // tests for non-zero rather than positive.
                    tournamentStatistics.ForEach(x => x.P2 *= -1);
                    GameDatabaseService.InsertClubMatchList(playoffTournamentList);
                    if (playoffClubList.Any(x => x.IsUserClub))
                    {
                        // The prize is credited once for each round the user's club is scheduled
                        // into. Reaching the final therefore credits 50000 four times: round of
                        // 16, quarter-finals, semi-finals and final, for 200000 in total.
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, GetPrizeMoney(EGameClubTournament.ChampionsLeague));
                    }
                }
                else if (tournamentStatistics.Count(x => x.P4 > 0) == 4)
                {
                    // The semi-finals pair ordered positions 0 with 3 and 1 with 2 on day 56. The
                    // first boolean passed to OrderStatistics is true here.
                    var playoffClubList = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.P4 > 0), true, false, false, false, false).Select(x => x.Club).ToList();
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[0], playoffClubList[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(56)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[1], playoffClubList[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(56)));
                    // Negating P4 stops the semi-finals from being rescheduled. It also stops this
                    // branch from matching again while the final is still waiting for two positive
                    // P2 values.
                    tournamentStatistics.ForEach(x => x.P4 *= -1);
                    GameDatabaseService.InsertClubMatchList(playoffTournamentList);
                    if (playoffClubList.Any(x => x.IsUserClub))
                    {
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, GetPrizeMoney(EGameClubTournament.ChampionsLeague));
                    }
                }
                else if (tournamentStatistics.Count(x => x.P8 > 0) == 8)
                {
                    // The quarter-finals pair position i with 7 - i on day 49, for example 0 with
                    // 7 and 3 with 4. The second boolean passed to OrderStatistics is true here.
                    var playoffClubList = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.P8 > 0), false, true, false, false, false).Select(x => x.Club).ToList();
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[0], playoffClubList[7], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(49)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[1], playoffClubList[6], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(49)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[2], playoffClubList[5], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(49)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[3], playoffClubList[4], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(49)));
                    // Negating P8 stops this branch from matching again on later calls.
                    tournamentStatistics.ForEach(x => x.P8 *= -1);
                    GameDatabaseService.InsertClubMatchList(playoffTournamentList);
                    if (playoffClubList.Any(x => x.IsUserClub))
                    {
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, GetPrizeMoney(EGameClubTournament.ChampionsLeague));
                    }
                }
                else if (tournamentStatistics.Count(x => x.P16 > 0) == 16)
                {
                    // The round of 16 pairs position i with 15 - i on day 42, for example 0 with
                    // 15 and 7 with 8. The knockout rounds follow weekly on days 42, 49, 56 and
                    // 63.
                    var playoffClubList = GameClubStatisticsService.OrderStatistics(tournamentStatistics.Where(x => x.P16 > 0), false, false, true, false, false).Select(x => x.Club).ToList();
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[0], playoffClubList[15], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[1], playoffClubList[14], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[2], playoffClubList[13], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[3], playoffClubList[12], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[4], playoffClubList[11], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[5], playoffClubList[10], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[6], playoffClubList[9], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    playoffTournamentList.Add(new GameClubMatch(EGameClubTournament.ChampionsLeague, EGameClubMatch.Playoff, playoffClubList[7], playoffClubList[8], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(42)));
                    // Negating P16 keeps the round of 16 from being rescheduled. It matters
                    // because the day-36 assignment above only runs on that one date.
                    tournamentStatistics.ForEach(x => x.P16 *= -1);
                    GameDatabaseService.InsertClubMatchList(playoffTournamentList);
                    if (playoffClubList.Any(x => x.IsUserClub))
                    {
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, GetPrizeMoney(EGameClubTournament.ChampionsLeague));
                    }
                }
            }
        }

        // Assign clubs to tournaments

        public static void AssignClubsToTournaments()
        {
            // Reads the previous season's statistics, keeping only records whose League is set,
            // because the league's places and pool are read below.
            var statisticsList = GameDatabaseService.GetClubStatisticsList(GameDatabaseService.Constants.CurrentSeasonYear - 1).Where(x => x.League != null).ToList();
            // Four pools, one for each key. Every club is later taken by index from each pool.
            var initList = new Dictionary<EGameTournamentPool, List<GameClub>>
            {
                [EGameTournamentPool.A] = new List<GameClub>(),
                [EGameTournamentPool.B] = new List<GameClub>(),
                [EGameTournamentPool.C] = new List<GameClub>(),
                [EGameTournamentPool.D] = new List<GameClub>()
            };
            foreach (var statistics in statisticsList)
            {
                // Every club in the statistics list is cleared first. A club that does not qualify
                // this time loses any assignment it had from earlier.
                statistics.Club.ChampionsLeagueTournament = EGameClubTournament.NotSet;
                statistics.Club.ChampionsLeagueTournamentGroup = EGameTournamentGroup.NotSet;
                // A club qualifies when its league's ChampionsLeaguePlaces is 2, 4 or 8 and the
                // matching P field is non-zero. Negative values left by the playoff negation count
                // as well as positive ones. Any other places value never qualifies.
                if (statistics.Club.League.ChampionsLeaguePlaces == 2 && statistics.P2 != 0 || statistics.Club.League.ChampionsLeaguePlaces == 4 && statistics.P4 != 0 || statistics.Club.League.ChampionsLeaguePlaces == 8 && statistics.P8 != 0)
                {
                    // The club joins the pool named by its league. Duplicates are not filtered, so
                    // a club appearing in two records would be added twice.
                    initList[statistics.Club.League.ChampionsLeaguePool].Add(statistics.Club);
                }
            }

            // Each pool is shuffled on its own, so the pool a club comes from is fixed but its
            // group within that pool is random.
            initList[EGameTournamentPool.A].Shuffle(GameRandomService.GetRandomizer());
            initList[EGameTournamentPool.B].Shuffle(GameRandomService.GetRandomizer());
            initList[EGameTournamentPool.C].Shuffle(GameRandomService.GetRandomizer());
            initList[EGameTournamentPool.D].Shuffle(GameRandomService.GetRandomizer());
            var groupList = (EGameTournamentGroup[])Enum.GetValues(typeof(EGameTournamentGroup));
            foreach (var group in groupList)
            {
                if (group != EGameTournamentGroup.NotSet)
                {
                    // The group value minus one picks the club at that index from every pool. For
                    // example, a group with value 1 takes index 0. Each group therefore gets
                    // exactly one club from each of the four pools. A pool with fewer clubs than
                    // the highest group value throws, and clubs beyond that index keep NotSet.
                    var n = (int)group - 1;
                    initList[EGameTournamentPool.A][n].ChampionsLeagueTournament = EGameClubTournament.ChampionsLeague;
                    initList[EGameTournamentPool.A][n].ChampionsLeagueTournamentGroup = group;
                    initList[EGameTournamentPool.B][n].ChampionsLeagueTournament = EGameClubTournament.ChampionsLeague;
                    initList[EGameTournamentPool.B][n].ChampionsLeagueTournamentGroup = group;
                    initList[EGameTournamentPool.C][n].ChampionsLeagueTournament = EGameClubTournament.ChampionsLeague;
                    initList[EGameTournamentPool.C][n].ChampionsLeagueTournamentGroup = group;
                    initList[EGameTournamentPool.D][n].ChampionsLeagueTournament = EGameClubTournament.ChampionsLeague;
                    initList[EGameTournamentPool.D][n].ChampionsLeagueTournamentGroup = group;
                }
            }
        }
    }
}
