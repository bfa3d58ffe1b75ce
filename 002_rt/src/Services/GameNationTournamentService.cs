/*
 * Runs the yearly nation World Championship across three tiers. It fixes a shared start date,
 * writes round-robin main-stage fixtures, steps through knockout stages day by day, and moves
 * nations between tiers using last season's standings. Fixture creation gets each tier's nations
 * through GetWorldChampionshipNationList, ranks them by Quality and stores GameNationMatch rows
 * with InsertNationMatchList. Knockout progress is kept in the P8, P4, P2A and P2B fields of the
 * statistics rows: a positive value marks a nation still in that stage, and the whole field is
 * negated once that stage's matches are built, so the stage is not picked again. The fixed list
 * indexes assume eight nations in each of groups A and B and six in each division, and the
 * promotion and relegation swaps keep those sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using static ELBELIA.RT.Database.GameDatabaseService;

namespace ELBELIA.RT.Services
{
    /// <summary>
    /// Stateless static helpers. Every method works on the three World Championship tiers and on
    /// the shared Constants.CurrentDate and Constants.CurrentSeasonYear values, so the results
    /// depend on the day the methods are called.
    /// </summary>
    public static class GameNationTournamentService
    {
        #region Public methods

        /// <summary>
        /// True for exactly the three World Championship tiers; any other EGameNationTournament
        /// value gives false.
        /// </summary>
        public static bool IsWorldChampionshipTournament(EGameNationTournament tournament)
        {
            return tournament == EGameNationTournament.WorldChampionship_Group_AB ||
                tournament == EGameNationTournament.WorldChampionship_Division_1A ||
                tournament == EGameNationTournament.WorldChampionship_Division_1B;
        }

        /// <summary>
        /// All three tiers share one start date: the first of May of the year after
        /// CurrentSeasonYear. For a season year N, the tournaments start on 1 May of N + 1.
        /// </summary>
        public static DateTime GetNationTournamentStartDate(EGameNationTournament tournament)
        {
            if (tournament == EGameNationTournament.WorldChampionship_Group_AB ||
                tournament == EGameNationTournament.WorldChampionship_Division_1A ||
                tournament == EGameNationTournament.WorldChampionship_Division_1B)
            {
                return new DateTime(Constants.CurrentSeasonYear + 1, 5, 1);
            }

            // Any other tournament value throws NotSupportedException, so callers must pass one of
            // the three tiers.
            throw new NotSupportedException($"Value [{tournament}] is not supported!");
        }

        #endregion



        #region Rule scheduling

        /// <summary>
        /// Writes the main-stage fixtures for all three tiers, each from its own start date. No
        /// check for existing fixtures is made here before each insert.
        /// </summary>
        public static void ScheduleNationTournamentsMainStageMatches()
        {
            ScheduleNationTournamentMainStageMatches(
                EGameNationTournament.WorldChampionship_Group_AB,
                GetNationTournamentStartDate(EGameNationTournament.WorldChampionship_Group_AB));

            ScheduleNationTournamentMainStageMatches(
                EGameNationTournament.WorldChampionship_Division_1A,
                GetNationTournamentStartDate(EGameNationTournament.WorldChampionship_Division_1A));

            ScheduleNationTournamentMainStageMatches(
                EGameNationTournament.WorldChampionship_Division_1B,
                GetNationTournamentStartDate(EGameNationTournament.WorldChampionship_Division_1B));
        }

        /// <summary>
        /// Builds every main-stage fixture for one tier and stores them with a single
        /// InsertNationMatchList call. Nations are ranked by Quality, highest first, and fixed
        /// index pairs then give a full single round robin, so the list must hold at least as many
        /// nations as the highest index used. Every fixture carries CurrentSeasonYear as its
        /// season, even though its date falls in the following calendar year. A tournament value
        /// other than the three tiers leaves the list empty when it is passed on.
        /// </summary>
        public static void ScheduleNationTournamentMainStageMatches(EGameNationTournament tournament, DateTime startDate)
        {
            // Data base

            var matches = new List<GameNationMatch>();

            // Prepare data

            if (tournament == EGameNationTournament.WorldChampionship_Group_AB)
            {
                // Group A

                var groupANations = GetWorldChampionshipNationList(EGameNationTournament.WorldChampionship_Group_AB, EGameTournamentGroup.A)
                    .OrderByDescending(x => x.Quality).ToList();

                // Group A: indexes 0 to 7 meet each other exactly once, in 28 matches over days 0
                // to 11. There are two or three matches a day, and no nation plays twice on one
                // day. Index 0 is the highest-Quality nation; for example, it meets index 6 on day
                // 0, index 7 on day 2 and index 1 on day 11, the last day.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[0], groupANations[6], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[1], groupANations[4], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[3], groupANations[7], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[6], groupANations[4], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[2], groupANations[5], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[7], groupANations[0], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[1], groupANations[2], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[5], groupANations[3], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[4], groupANations[0], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[1], groupANations[6], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[7], groupANations[5], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[2], groupANations[3], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[3], groupANations[4], Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[1], groupANations[7], Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[5], groupANations[6], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[2], groupANations[0], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[6], groupANations[7], Constants.CurrentSeasonYear, startDate.AddDays(7)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[4], groupANations[2], Constants.CurrentSeasonYear, startDate.AddDays(7)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[5], groupANations[1], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[7], groupANations[4], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[0], groupANations[3], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[6], groupANations[2], Constants.CurrentSeasonYear, startDate.AddDays(9)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[3], groupANations[1], Constants.CurrentSeasonYear, startDate.AddDays(9)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[0], groupANations[5], Constants.CurrentSeasonYear, startDate.AddDays(10)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[2], groupANations[7], Constants.CurrentSeasonYear, startDate.AddDays(10)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[3], groupANations[6], Constants.CurrentSeasonYear, startDate.AddDays(11)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[4], groupANations[5], Constants.CurrentSeasonYear, startDate.AddDays(11)));
                // The last group-stage matchday is day 11, which leaves day 12 free before day 13,
                // when the playoff scheduler seeds and dates the quarter-finals.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupANations[0], groupANations[1], Constants.CurrentSeasonYear, startDate.AddDays(11)));

                // Group B

                var groupBNations = GetWorldChampionshipNationList(EGameNationTournament.WorldChampionship_Group_AB, EGameTournamentGroup.B)
                    .OrderByDescending(x => x.Quality).ToList();

                // Group B repeats the group A timetable pair for pair and day for day, so both
                // groups finish together on day 11.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[0], groupBNations[6], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[1], groupBNations[4], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[3], groupBNations[7], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[6], groupBNations[4], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[2], groupBNations[5], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[7], groupBNations[0], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[1], groupBNations[2], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[5], groupBNations[3], Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[4], groupBNations[0], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[1], groupBNations[6], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[7], groupBNations[5], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[2], groupBNations[3], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[3], groupBNations[4], Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[1], groupBNations[7], Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[5], groupBNations[6], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[2], groupBNations[0], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[6], groupBNations[7], Constants.CurrentSeasonYear, startDate.AddDays(7)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[4], groupBNations[2], Constants.CurrentSeasonYear, startDate.AddDays(7)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[5], groupBNations[1], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[7], groupBNations[4], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[0], groupBNations[3], Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[6], groupBNations[2], Constants.CurrentSeasonYear, startDate.AddDays(9)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[3], groupBNations[1], Constants.CurrentSeasonYear, startDate.AddDays(9)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[0], groupBNations[5], Constants.CurrentSeasonYear, startDate.AddDays(10)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[2], groupBNations[7], Constants.CurrentSeasonYear, startDate.AddDays(10)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[3], groupBNations[6], Constants.CurrentSeasonYear, startDate.AddDays(11)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[4], groupBNations[5], Constants.CurrentSeasonYear, startDate.AddDays(11)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.MainStage, groupBNations[0], groupBNations[1], Constants.CurrentSeasonYear, startDate.AddDays(11)));
            }
            else if (tournament == EGameNationTournament.WorldChampionship_Division_1A)
            {
                // Division 1A takes no group argument. Its six nations, ranked by Quality, play a
                // round robin of 15 matches.
                var nations = GetWorldChampionshipNationList(EGameNationTournament.WorldChampionship_Division_1A)
                    .OrderByDescending(x => x.Quality).ToList();

                // There are three matches per matchday, so each of the six nations plays exactly
                // once on each of days 0, 1, 3, 4 and 6. Days 2 and 5 are rest days.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[0], nations[1], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[2], nations[3], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[4], nations[5], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[1], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[5], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[3], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                // Day 2 is skipped, so the third round falls on day 3.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[5], nations[1], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[3], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[2], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[5], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[4], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[1], nations[3], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                // The final round is on day 6. The division placings are marked the next day,
                // start date plus 7, by CheckAndScheduleNationTournamentPlayoff.
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[0], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[1], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1A, EGameNationMatch.MainStage, nations[3], nations[5], Constants.CurrentSeasonYear, startDate.AddDays(6)));
            }
            else if (tournament == EGameNationTournament.WorldChampionship_Division_1B)
            {
                // Division 1B uses the same ranking and the same 15-match timetable as division
                // 1A.
                var nations = GetWorldChampionshipNationList(EGameNationTournament.WorldChampionship_Division_1B)
                    .OrderByDescending(x => x.Quality).ToList();

                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[0], nations[1], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[2], nations[3], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[4], nations[5], Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[1], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[5], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[3], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[5], nations[1], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[3], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[2], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(3)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[5], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[4], nations[0], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[1], nations[3], Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[0], nations[2], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[1], nations[4], Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Division_1B, EGameNationMatch.MainStage, nations[3], nations[5], Constants.CurrentSeasonYear, startDate.AddDays(6)));
            }

            // One insert covers the whole tier: 56 matches for group AB, or 15 for a division.
            InsertNationMatchList(matches);
        }

        #endregion



        #region Check and schedule

        /// <summary>
        /// Daily entry point that runs the check for each tier in turn against the current date
        /// held in Constants.
        /// </summary>
        public static void CheckAndScheduleNationTournaments()
        {
            CheckAndScheduleNationTournament(EGameNationTournament.WorldChampionship_Group_AB);
            CheckAndScheduleNationTournament(EGameNationTournament.WorldChampionship_Division_1A);
            CheckAndScheduleNationTournament(EGameNationTournament.WorldChampionship_Division_1B);
        }

        /// <summary>
        /// Compares the current date with the tier's start date. On the start date, players are
        /// nominated; on any later date, the playoff or placing step is tried. Before the start
        /// date, nothing happens.
        /// </summary>
        public static void CheckAndScheduleNationTournament(EGameNationTournament tournament)
        {
            // GetNationTournamentStartDate throws for anything but the three tiers, so this call
            // also acts as the guard against other values.
            DateTime nationTournamentStartDate = GetNationTournamentStartDate(tournament);

            if (IsWorldChampionshipTournament(tournament))
            {
                // This is an exact DateTime equality, so nomination happens only if this check
                // runs on the start date itself.
                if (Constants.CurrentDate == nationTournamentStartDate)
                {
                    GameNationService.NominatePlayersForWorldChampionshipTournament(tournament);
                }

                // Strictly after the start date. The playoff method then decides, from the tier
                // and the day offset, whether there is anything to do.
                if (Constants.CurrentDate > nationTournamentStartDate)
                {
                    CheckAndScheduleNationTournamentPlayoff(tournament, nationTournamentStartDate);
                }
            }
        }

        /// <summary>
        /// Moves a tier on after its main stage. For group AB, from day 13 on, it schedules at most
        /// one knockout stage per call, choosing the stage from the positive P2A, P2B, P4 and P8
        /// markers in the statistics rows. For the divisions, it marks the top three on day 7. Each
        /// branch stops early once a row in its standings carries IsFirst, so a finished tier is
        /// left alone.
        /// </summary>
        public static void CheckAndScheduleNationTournamentPlayoff(EGameNationTournament tournament, DateTime startDate)
        {
            if (tournament == EGameNationTournament.WorldChampionship_Group_AB)
            {
                // Day 13 is two days after the last group match. Every later day also enters this
                // block, so later stages are picked up on whichever day their markers become
                // positive.
                if (Constants.CurrentDate >= startDate.AddDays(13))
                {
                    // All statistics rows of this tier for the current season; both groups are
                    // filtered and ranked from this one list.
                    var statisticsList = GetNationStatisticsList(tournament, Constants.CurrentSeasonYear);

                    // OrderStatistics with all three flags false gives the group standings used
                    // both to seed P8 and to pair the quarter-finals; groupAStatistics[0] is the
                    // group winner.
                    var groupAStatistics = GameNationStatisticsService.OrderStatistics(statisticsList.Where(x =>
                        x.Tournament == EGameNationTournament.WorldChampionship_Group_AB &&
                        x.TournamentGroup == EGameTournamentGroup.A), false, false, false);

                    var groupBStatistics = GameNationStatisticsService.OrderStatistics(statisticsList.Where(x =>
                        x.Tournament == EGameNationTournament.WorldChampionship_Group_AB &&
                        x.TournamentGroup == EGameTournamentGroup.B), false, false, false);

                    // Once either group holds a row with IsFirst set, the tournament is treated as
                    // decided and no further match is scheduled.
                    if (groupAStatistics.Any(x => x.IsFirst) || groupBStatistics.Any(x => x.IsFirst))
                    {
                        return;
                    }

                    // Seeding happens only on day 13 itself, so the P8 markers are written once.
                    // On later days, the markers as they then stand decide the branch.
                    if (Constants.CurrentDate == startDate.AddDays(13))
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            // Group A's top four get P8 values 1 to 4 in standing order; this
                            // needs at least four rows in the group.
                            groupAStatistics[i].P8 = i + 1;
                            // Group B's top four get the reverse, 4 down to 1. For i = 0, the
                            // group A winner gets 1 and the group B winner gets 4.
                            groupBStatistics[i].P8 = 4 - i;
                        }
                    }

                    // Only one stage is scheduled per call. The branches are tried from the last
                    // stage back to the first, so a later stage whose markers are positive takes
                    // precedence over an earlier one.
                    var playoffMatches = new List<GameNationMatch>();

                    // This branch fires only when exactly two rows have a positive P2A and exactly
                    // two have a positive P2B, so both pairs are known.
                    if (statisticsList.Count(x => x.P2A > 0) == 2 && statisticsList.Count(x => x.P2B > 0) == 2)
                    {
                        // The two P2B nations are ranked by OrderStatistics and paired first.
                        var gaNations = statisticsList.Where(x => x.P2B > 0)
                            .OrderStatistics(false, false, false).Select(x => x.Nation).ToList();

                        // Knockout matches in this branch are dated the day after the current
                        // date, not at a fixed offset from the start.
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            gaNations[0], gaNations[1], Constants.CurrentSeasonYear, Constants.CurrentDate.AddDays(1)));
                        // Negating every row's P2B turns the two positive markers negative, so the
                        // two-row count fails on later days; rows holding zero stay zero.
                        statisticsList.ForEach(x => x.P2B *= -1);

                        // gaNations is reused for the two P2A nations, ranked the same way; the
                        // P2B negation just made does not touch P2A.
                        gaNations = statisticsList.Where(x => x.P2A > 0)
                            .OrderStatistics(false, false, false).Select(x => x.Nation).ToList();

                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            gaNations[0], gaNations[1], Constants.CurrentSeasonYear, Constants.CurrentDate.AddDays(1)));
                        // After both negations, the outer condition is false, so this pair of
                        // matches is built only once.
                        statisticsList.ForEach(x => x.P2A *= -1);

                        // Both matches of this stage are stored together in one insert.
                        InsertNationMatchList(playoffMatches);
                    }
                    else if (statisticsList.Count(x => x.P4 > 0) == 4)
                    {
                        // Stage with exactly four positive P4 rows. These rows are ranked with the
                        // second OrderStatistics flag set to true, unlike the other calls here,
                        // and then paired first against second and third against fourth.
                        var nations = statisticsList.Where(x => x.P4 > 0)
                            .OrderStatistics(false, true, false).Select(x => x.Nation).ToList();

                        // For example, with the ranking [W, X, Y, Z], the matches are W against X
                        // and Y against Z, both dated the next day.
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                                nations[0], nations[1], Constants.CurrentSeasonYear, Constants.CurrentDate.AddDays(1)));
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            nations[2], nations[3], Constants.CurrentSeasonYear, Constants.CurrentDate.AddDays(1)));
                        // Negating P4 closes this stage, so the four-row count is no longer met.
                        statisticsList.ForEach(x => x.P4 *= -1);

                        InsertNationMatchList(playoffMatches);
                    }
                    else if (statisticsList.Count(x => x.P8 > 0) == 8)
                    {
                        // Quarter-final stage: the rows with positive P8, four per group, are
                        // re-ranked by OrderStatistics rather than taken in P8 order.
                        var nationsGroupA = groupAStatistics.Where(x => x.P8 > 0)
                            .OrderStatistics(false, false, false).Select(x => x.Nation).ToList();

                        var nationsGroupB = groupBStatistics.Where(x => x.P8 > 0)
                            .OrderStatistics(false, false, false).Select(x => x.Nation).ToList();

                        // Cross-group pairing: A1 against B4, A2 against B3, B1 against A4 and B2
                        // against A3. These matches are dated start plus 13, the day the markers
                        // are seeded, rather than the next day.
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            nationsGroupA[0], nationsGroupB[3], Constants.CurrentSeasonYear, startDate.AddDays(13)));
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            nationsGroupA[1], nationsGroupB[2], Constants.CurrentSeasonYear, startDate.AddDays(13)));
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            nationsGroupB[0], nationsGroupA[3], Constants.CurrentSeasonYear, startDate.AddDays(13)));
                        playoffMatches.Add(new GameNationMatch(EGameNationTournament.WorldChampionship_Group_AB, EGameNationMatch.Playoff,
                            nationsGroupB[1], nationsGroupA[2], Constants.CurrentSeasonYear, startDate.AddDays(13)));
                        // Negating P8 stops this branch on later days, because the count of
                        // positive P8 rows falls to zero.
                        statisticsList.ForEach(x => x.P8 *= -1);

                        InsertNationMatchList(playoffMatches);
                    }
                }
            }

            // These are separate if blocks rather than else-if; only one matches, because the
            // tournament argument holds a single value.
            if (tournament == EGameNationTournament.WorldChampionship_Division_1A)
            {
                // Division placings are marked on day 7, the day after the last matchday, and only
                // on that exact day.
                if (Constants.CurrentDate == startDate.AddDays(7))
                {
                    // All three OrderStatistics flags are false, as for the groups, so
                    // statistics[0] is the division leader.
                    var statistics = GameNationStatisticsService.OrderStatistics(
                        GetNationStatisticsList(tournament, Constants.CurrentSeasonYear).Where(x => x.Tournament == EGameNationTournament.WorldChampionship_Division_1A), false, false, false);

                    // IsFirst already set means the placings were marked on an earlier run, so
                    // they are not written again.
                    if (statistics.Any(x => x.IsFirst))
                    {
                        return;
                    }

                    // Marks the top three places; the division must hold at least three statistics
                    // rows.
                    statistics[0].IsFirst = true;
                    statistics[1].IsSecond = true;
                    statistics[2].IsThird = true;
                }
            }

            // Division 1B follows the same day-7 marking as division 1A.
            if (tournament == EGameNationTournament.WorldChampionship_Division_1B)
            {
                if (Constants.CurrentDate == startDate.AddDays(7))
                {
                    var statistics = GameNationStatisticsService.OrderStatistics(
                        GetNationStatisticsList(tournament, Constants.CurrentSeasonYear).Where(x => x.Tournament == EGameNationTournament.WorldChampionship_Division_1B), false, false, false);

                    if (statistics.Any(x => x.IsFirst))
                    {
                        return;
                    }

                    statistics[0].IsFirst = true;
                    statistics[1].IsSecond = true;
                    statistics[2].IsThird = true;
                }
            }
        }

        #endregion



        #region Promote and relegate

        /// <summary>
        /// Reassigns each nation's tier for the coming championship from last season's final
        /// standings. The bottom nation of each group drops to division 1A, the bottom of 1A drops
        /// to 1B, the top two of 1A rise to the groups, and the top of 1B rises to 1A. Three
        /// nations leave 1A and three arrive, and each group swaps one for one, so tier sizes of
        /// eight, eight, six and six are kept.
        /// </summary>
        public static void RelegateAndPromoteNations()
        {
            // Statistics of the previous season year, covering every tier. The four standings
            // below are filtered from this one list before any nation is moved, so the
            // reassignments cannot change which row sits at which index.
            var statisticsSeason2 = GetNationStatisticsList(Constants.CurrentSeasonYear - 1);

            // All four standings use OrderStatistics with the same three false flags, so index 0
            // is first place and the highest index is last place.
            var agStatistics = GameNationStatisticsService.OrderStatistics(statisticsSeason2.Where(x =>
                    x.Tournament == EGameNationTournament.WorldChampionship_Group_AB &&
                    x.TournamentGroup == EGameTournamentGroup.A), false, false, false);

            var bgStatistics = GameNationStatisticsService.OrderStatistics(statisticsSeason2.Where(x =>
                x.Tournament == EGameNationTournament.WorldChampionship_Group_AB &&
                x.TournamentGroup == EGameTournamentGroup.B), false, false, false);

            // _1Astatistics needs six rows, since index 5 is read for relegation.
            var _1Astatistics = GameNationStatisticsService.OrderStatistics(statisticsSeason2.Where(x =>
               x.Tournament == EGameNationTournament.WorldChampionship_Division_1A), false, false, false);

            var _1Bstatistics = GameNationStatisticsService.OrderStatistics(statisticsSeason2.Where(x =>
               x.Tournament == EGameNationTournament.WorldChampionship_Division_1B), false, false, false);

            // Relegate

            agStatistics[7].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Division_1A;
            // Group A's last place (index 7, eighth of eight) moves to division 1A and has its
            // group cleared to NotSet.
            agStatistics[7].Nation.WorldChampionshipTournamentGroup = EGameTournamentGroup.NotSet;

            // Group B's last place is relegated the same way.
            bgStatistics[7].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Division_1A;
            bgStatistics[7].Nation.WorldChampionshipTournamentGroup = EGameTournamentGroup.NotSet;

            // Division 1A's last place, index 5, drops to 1B. Only the tournament value changes
            // here; the group field is left as it is.
            _1Astatistics[5].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Division_1B;

            // Promote

            _1Astatistics[0].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Group_AB;
            // 1A's winner fills the group A place freed by the relegated nation, and 1A's
            // runner-up fills the group B place, so each group keeps eight nations.
            _1Astatistics[0].Nation.WorldChampionshipTournamentGroup = EGameTournamentGroup.A;

            _1Astatistics[1].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Group_AB;
            _1Astatistics[1].Nation.WorldChampionshipTournamentGroup = EGameTournamentGroup.B;

            // 1B's winner takes the 1A place freed by the relegated nation. 1B's last place is not
            // moved, since there is no lower tier.
            _1Bstatistics[0].Nation.WorldChampionshipTournament = EGameNationTournament.WorldChampionship_Division_1A;
        }

        #endregion
    }
}
