using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Database;
using RT.Shared;

namespace ELBELIA.RT.Services
{
    /// <summary>
    /// All members are static and keep no state of their own; they depend on
    /// GameDatabaseService.Constants (CurrentDate, CurrentSeasonYear) and on the entities loaded
    /// through GameDatabaseService.
    /// </summary>
    public static class GameLeagueService
    {
        /// <summary>
        /// Factor by which ScheduleLeagueSeasonMainStageMatchesXvX repeats the double round robin.
        /// The whole part adds full copies and a .5 adds the first leg once more, so S2P (2.5)
        /// makes each pair meet five times. Unlisted values throw NotSupportedException.
        /// </summary>
        public static double GetMainStageRepeat(GameLeague league)
        {
            switch (league.Schedule)
            {
                case EGameLeagueSchedule.NHL:
                case EGameLeagueSchedule.KHL:
                case EGameLeagueSchedule.S1:
                    return 1;
                case EGameLeagueSchedule.S1P:
                    return 1.5;
                case EGameLeagueSchedule.S2:
                    return 2;
                case EGameLeagueSchedule.S2P:
                    return 2.5;
                case EGameLeagueSchedule.S3:
                    return 3;
                case EGameLeagueSchedule.S3P:
                    return 3.5;
                default:
                    throw new NotSupportedException($"Value [{league.Schedule}] is not supported!");
            }
        }

        /// <summary>
        /// Clubs entering the playoff: 8 for the T8 variants, 16 for the T16 variants; any other
        /// value throws.
        /// </summary>
        public static int GetPlayoffClubsCount(GameLeague league)
        {
            switch (league.Playoff)
            {
                case EGameLeaguePlayoff.T8_W2:
                case EGameLeaguePlayoff.T8_W3:
                case EGameLeaguePlayoff.T8_W4:
                    return 8;
                case EGameLeaguePlayoff.T16_W2:
                case EGameLeaguePlayoff.T16_W3:
                case EGameLeaguePlayoff.T16_W4:
                    return 16;
                default:
                    throw new NotSupportedException($"Value [{league.Playoff}] is not supported!");
            }
        }

        /// <summary>
        /// Wins needed to take a series, read from the W part of the setting.
        /// ScheduleLeagueSeasonPlayoffMatchesXvX books 2 × wins − 1 games per pairing from it, so
        /// W3 gives five games.
        /// </summary>
        public static int GetPlayoffWins(GameLeague league)
        {
            switch (league.Playoff)
            {
                case EGameLeaguePlayoff.T8_W2:
                case EGameLeaguePlayoff.T16_W2:
                    return 2;
                case EGameLeaguePlayoff.T8_W3:
                case EGameLeaguePlayoff.T16_W3:
                    return 3;
                case EGameLeaguePlayoff.T8_W4:
                case EGameLeaguePlayoff.T16_W4:
                    return 4;
                default:
                    throw new NotSupportedException($"Value [{league.Playoff}] is not supported!");
            }
        }

        /// <summary>
        /// Clubs of this league that enter the playout, based on the pair from GetMajorLeaguePair:
        /// 1 for the P11 modes, 2 for P22_T, and 0 when there is no pair or the pair relegates
        /// directly.
        /// </summary>
        public static int GetPlayoutClubsCount(GameLeague league)
        {
            var pair = GameDatabaseService.GetMajorLeaguePair(league);
            if (pair == null)
                return 0;

            switch (pair.Relegation)
            {
                case EGameLeagueRelegation.P11_W2:
                case EGameLeagueRelegation.P11_W3:
                case EGameLeagueRelegation.P11_W4:
                    return 1;
                case EGameLeagueRelegation.P22_T:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Wins needed in a one-against-one playout series. A null pair, P22_T (a four-club round
        /// robin, not a series) and the direct D11/D22 modes all give 0.
        /// </summary>
        public static int GetPlayoutWins(GameLeaguePair pair)
        {
            if (pair == null)
                return 0;

            switch (pair.Relegation)
            {
                case EGameLeagueRelegation.P11_W2:
                    return 2;
                case EGameLeagueRelegation.P11_W3:
                    return 3;
                case EGameLeagueRelegation.P11_W4:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Clubs relegated directly, without a playout: 1 for D11, 2 for D22, and 0 for the playout
        /// modes or when no pair is found.
        /// </summary>
        public static int GetRelegationClubsCount(GameLeague league)
        {
            var pair = GameDatabaseService.GetMajorLeaguePair(league);
            if (pair == null)
                return 0;

            switch (pair.Relegation)
            {
                case EGameLeagueRelegation.D11:
                    return 1;
                case EGameLeagueRelegation.D22:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only the month and day of the stored date are used; they are placed in the year after
        /// CurrentSeasonYear, so season year Y gives a deadline in Y + 1.
        /// </summary>
        public static DateTime GetTransferDeadline(GameLeague league)
        {
            return new DateTime(GameDatabaseService.Constants.CurrentSeasonYear + 1, league.TransferDeadline.Month, league.TransferDeadline.Day);
        }

        /// <summary>
        /// The main-stage end follows the same rule. ScheduleLeaguePlayoffAndPlayoutForAll and
        /// CheckAndScheduleLeaguePlayoff compare it with CurrentDate to find the seeding day.
        /// </summary>
        public static DateTime GetMainStateEnd(GameLeague league)
        {
            return new DateTime(GameDatabaseService.Constants.CurrentSeasonYear + 1, league.MainStageEnd.Month, league.MainStageEnd.Day);
        }

        public static DateTime GetPlayoutStart(GameLeaguePair pair)
        {
            // With no configured start, the playout begins three days after CurrentDate. When this
            // is reached through ScheduleLeaguePlayoffAndPlayoutForAll, CurrentDate is the
            // main-stage end day.
            if (!pair.PlayoutStart.HasValue)
                return GameDatabaseService.Constants.CurrentDate.AddDays(3);

            // A configured start goes into the year after CurrentSeasonYear, like the other stored
            // month-and-day values.
            return new DateTime(GameDatabaseService.Constants.CurrentSeasonYear + 1, pair.PlayoutStart.Value.Month, pair.PlayoutStart.Value.Day);
        }

        public static bool IsNHL(GameLeague league)
        {
            // True for the NHL schedule mode or for a USA name that is exactly "NHL"; the string
            // comparison is ordinal and case-sensitive.
            return league.Schedule == EGameLeagueSchedule.NHL || league.NameUSA == "NHL";
        }

        public static bool IsAHL(GameLeague league)
        {
            // Matches only a USA name that is exactly "AHL".
            return league.NameUSA == "AHL";
        }

        public static bool IsUserLeague(GameLeague league)
        {
            // If the user has no club, the null-conditional makes the right side null, and the
            // equality is then false for a non-null league Id.
            return league.Id == GameDatabaseService.User.Club?.League.Id;
        }

        /// <summary>
        /// Builds match dates from startDate (its month and day placed in CurrentSeasonYear) up to
        /// endDate (placed in the next year), with the end excluded. Weekdays are used in the order
        /// given by days. Each weekday adds all its dates in range except the holidays, until one
        /// weekday would reach count; that weekday is then thinned with an even step.
        /// </summary>
        public static List<DateTime> GetLeagueMatchTermines(DateTime startDate, DateTime endDate, int count, DayOfWeek[] days = null)
        {
            var result = new List<DateTime>();
            var year = GameDatabaseService.Constants.CurrentSeasonYear;

            // The order of the defaults decides which weekdays fill first: every Sunday is used
            // before any Friday, and so on. Monday and Wednesday are not in the default set.
            days = days ?? new DayOfWeek[]
            {
                    DayOfWeek.Sunday,
                    DayOfWeek.Friday,
                    DayOfWeek.Tuesday,
                    DayOfWeek.Thursday,
                    DayOfWeek.Saturday,
            };
            // Days never used for matches: 24, 25, 26 and 31 December of the season year and 1
            // January of the next year.
            var holidays = new DateTime[]
            {
                    new DateTime(year, 12, 24),
                    new DateTime(year, 12, 25),
                    new DateTime(year, 12, 26),
                    new DateTime(year, 12, 31),
                    new DateTime(year + 1, 1, 1),
            };

            // Only the month and day of the arguments are kept, so the range always runs from the
            // season year into the following year.
            var start = new DateTime(year, startDate.Month, startDate.Day);
            var end = new DateTime(year + 1, endDate.Month, endDate.Day);
            foreach (var day in days)
            {
                var dateList = new List<DateTime>();
                // Walks the range one day at a time, excluding end, and keeps the dates that fall
                // on the current weekday and are not holidays.
                for (var d = start; d < end; d = d.AddDays(1))
                {
                    if (d.DayOfWeek == day && !holidays.Any(i => i == d))
                        dateList.Add(d);
                }

                // While the dates already collected plus this weekday's dates stay below count,
                // all of them are taken and the next weekday is tried.
                if (result.Count + dateList.Count < count)
                    result.AddRange(dateList);
                else
                {
                    // remainCount is at least 1 here, because the other branch only adds while the
                    // total stays below count. This branch also implies dateList.Count ≥
                    // remainCount, so step is at least 1.
                    var remainCount = count - result.Count;
                    var step = dateList.Count / remainCount;
                    // Every step-th date is taken, which can yield more than remainCount. For
                    // example, 30 dates with 7 remaining give step 4 and indices 0, 4, …, 28,
                    // which is 8 dates. The caller reads only the first count entries of the
                    // sorted list.
                    for (var i = 0; i < dateList.Count; i += step)
                    {
                        result.Add(dateList[i]);
                    }
                    // No further weekdays are used once this point is reached. If all weekdays
                    // together give fewer than count dates, the result is shorter than count.
                    break;
                }
            }

            // Sorting merges the weekday groups into calendar order, so the caller's round i gets
            // the i-th earliest date.
            result = result.OrderBy(x => x.Date).ToList();
            return result;
        }

        /// <summary>
        /// Runs over every league from GetLeagueList. The playout is set up only on the exact
        /// main-stage end date, while the playoff check runs on that date and on every date after
        /// it.
        /// </summary>
        public static void ScheduleLeaguePlayoffAndPlayoutForAll()
        {
            var leagues = GameDatabaseService.GetLeagueList();

            foreach (var league in leagues)
            {
                // On the end date the playout is scheduled before the playoff check runs.
                if (GameDatabaseService.Constants.CurrentDate == GetMainStateEnd(league))
                {
                    CheckAndScheduleLeaguePlayout(league);
                }

                // On the end date this seeds P8 or P16 and books the first round. On later dates
                // it books a round only when that round's participants are complete, and it does
                // nothing once a winner is flagged.
                if (GameDatabaseService.Constants.CurrentDate >= GetMainStateEnd(league))
                {
                    CheckAndScheduleLeaguePlayoff(league);
                }
            }
        }

        public static void ScheduleLeagueSeasonMainStageMatches(GameLeague league)
        {
            // The choice uses the league's IsNHL property, not the static IsNHL helper of this
            // class.
            if (league.IsNHL)
                ScheduleLeagueSeasonMainStageMatchesNHL(league);
            else
                ScheduleLeagueSeasonMainStageMatchesXvX(league);
        }

        /// <summary>
        /// Takes fixtures from a fixed template, the embedded resource
        /// HM.Resources.Schedule.NHL.csv in the loaded assembly named HM, and maps its slots onto
        /// this league's clubs. Each match gets its season year and date at creation.
        /// </summary>
        public static void ScheduleLeagueSeasonMainStageMatchesNHL(GameLeague league)
        {
            // SingleOrDefault returns null when no loaded assembly has the name HM and throws when
            // more than one does.
            var assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(x => x.GetName().Name == "HM");
            var resource = "HM.Resources.Schedule.NHL.csv";
            var nhl = "";

            using (var stream = assembly.GetManifestResourceStream(resource))
            using (var reader = new StreamReader(stream))
            {
                nhl = reader.ReadToEnd();
            }

            // Clubs are grouped by division and each group is shuffled. A template slot such as A1
            // index 3 therefore falls on a random A1 club each season. Every index in the template
            // must be below the size of its division, or the list indexer throws.
            var clubs = GameDatabaseService.GetClubList(league);
            var a1 = clubs.Where(x => x.Division == EGameClubDivision.A1).ToList();
            var a2 = clubs.Where(x => x.Division == EGameClubDivision.A2).ToList();
            var b1 = clubs.Where(x => x.Division == EGameClubDivision.B1).ToList();
            var b2 = clubs.Where(x => x.Division == EGameClubDivision.B2).ToList();

            a1.Shuffle(GameRandomService.GetRandomizer());
            a2.Shuffle(GameRandomService.GetRandomizer());
            b1.Shuffle(GameRandomService.GetRandomizer());
            b2.Shuffle(GameRandomService.GetRandomizer());

            // Template day offsets count from the main-stage start, placed in the current season
            // year.
            var date = new DateTime(GameDatabaseService.Constants.CurrentSeasonYear, league.MainStageStart.Month, league.MainStageStart.Day);
            var matchList = new List<GameClubMatch>();
            // Each non-empty line reads offset;homeDivision;homeIndex;awayDivision;awayIndex. For
            // example, 5;A1;0;B2;3 puts the first shuffled A1 club at home against the fourth
            // shuffled B2 club five days after the start.
            var nhlLines = nhl.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var nhlLine in nhlLines)
            {
                var nhlData = nhlLine.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                var matchDate = date.AddDays(int.Parse(nhlData[0]));

                GameClub homeClub = null;
                // Division codes other than A1, A2, B1 and B2 throw NotSupportedException; the
                // away side below follows the same rule.
                if (nhlData[1] == "A1")
                {
                    homeClub = a1[int.Parse(nhlData[2])];
                }
                else if (nhlData[1] == "A2")
                {
                    homeClub = a2[int.Parse(nhlData[2])];
                }
                else if (nhlData[1] == "B1")
                {
                    homeClub = b1[int.Parse(nhlData[2])];
                }
                else if (nhlData[1] == "B2")
                {
                    homeClub = b2[int.Parse(nhlData[2])];
                }
                else
                {
                    throw new NotSupportedException($"Value [{nhlData[1]}][{nhlData[2]}] is not supported!");
                }

                GameClub awayClub = null;
                if (nhlData[3] == "A1")
                {
                    awayClub = a1[int.Parse(nhlData[4])];
                }
                else if (nhlData[3] == "A2")
                {
                    awayClub = a2[int.Parse(nhlData[4])];
                }
                else if (nhlData[3] == "B1")
                {
                    awayClub = b1[int.Parse(nhlData[4])];
                }
                else if (nhlData[3] == "B2")
                {
                    awayClub = b2[int.Parse(nhlData[4])];
                }
                else
                {
                    throw new NotSupportedException($"Value [{nhlData[3]}][{nhlData[4]}] is not supported!");
                }

                var match = new GameClubMatch(league, EGameClubMatch.MainStage, homeClub, awayClub, GameDatabaseService.Constants.CurrentSeasonYear, matchDate);
                matchList.Add(match);
            }

            // All template matches are inserted in a single call after the whole file is read.
            GameDatabaseService.InsertClubMatchList(matchList);
        }

        /// <summary>
        /// Circle-method double round robin. With n clubs, plus one empty slot when n is odd, there
        /// are totalClubs − 1 rounds per leg and n/2 pairings per round. The second leg mirrors the
        /// first with home and away swapped, and GetMainStageRepeat then adds copies before the
        /// rounds get dates.
        /// </summary>
        public static void ScheduleLeagueSeasonMainStageMatchesXvX(GameLeague league)
        {
            var matchList = new List<GameClubMatch>();
            var monthMatchLists = new List<List<GameClubMatch>>();

            var clubs = GameDatabaseService.GetClubList(league);
            var repeats = GetMainStageRepeat(league);
            // An odd count gets an empty slot at index clubs.Count. The club that would meet it in
            // a round has a bye, because that pairing is never created.
            var totalClubs = clubs.Count % 2 != 0 ? clubs.Count + 1 : clubs.Count;
            var monthsCount = totalClubs - 1;
            // halfSize is the number of pairings per round; the fixed pairing is added separately,
            // so the rotating loop adds halfSize − 1 of them.
            var halfSize = totalClubs / 2;

            for (var i = 1; i <= monthsCount; i++)
            {
                var cm1 = new List<GameClubMatch>();
                var cm2 = new List<GameClubMatch>();

                // Only with an even count does the last club act as the fixed pivot. It meets club
                // i − 1 in round i, hosting in odd rounds and visiting in even rounds of the first
                // leg.
                if (clubs.Count % 2 == 0)
                {
                    if (i % 2 == 0)
                    {
                        cm1.Add(new GameClubMatch(league, EGameClubMatch.MainStage, clubs[i - 1], clubs[totalClubs - 1]));
                        cm2.Add(new GameClubMatch(league, EGameClubMatch.MainStage, clubs[totalClubs - 1], clubs[i - 1]));
                    }
                    else
                    {
                        cm2.Add(new GameClubMatch(league, EGameClubMatch.MainStage, clubs[i - 1], clubs[totalClubs - 1]));
                        cm1.Add(new GameClubMatch(league, EGameClubMatch.MainStage, clubs[totalClubs - 1], clubs[i - 1]));
                    }
                }

                // The other clubs rotate. For four clubs (home–away, by index), round 1 gives 3–0
                // and 1–2, round 2 gives 1–3 and 2–0, and round 3 gives 3–2 and 0–1, so each pair
                // meets once per leg.
                for (var x = 1; x < halfSize; x++)
                {
                    var homeIndex = (totalClubs - x + i - 2) % monthsCount;
                    var awayIndex = (i + x - 1) % monthsCount;

                    if (homeIndex < clubs.Count && awayIndex < clubs.Count && x < halfSize)
                    {
                        // The host alternates with the parity of x, and cm2 gets the same pairing
                        // reversed, so every pair plays once at each ground over the two legs.
                        cm1.Add(new GameClubMatch(league, EGameClubMatch.MainStage, x % 2 == 0 ? clubs[homeIndex] : clubs[awayIndex], x % 2 == 0 ? clubs[awayIndex] : clubs[homeIndex]));
                        cm2.Add(new GameClubMatch(league, EGameClubMatch.MainStage, x % 2 == 0 ? clubs[awayIndex] : clubs[homeIndex], x % 2 == 0 ? clubs[homeIndex] : clubs[awayIndex]));
                    }
                }

                // Inserting cm1 at index i − 1 while appending cm2 keeps all first-leg rounds
                // ahead of all second-leg rounds. After round 2 the list reads [leg1 r1, leg1 r2,
                // leg2 r1, leg2 r2].
                monthMatchLists.Insert(i - 1, cm1);
                monthMatchLists.Add(cm2);
            }

            // currentCount holds the size of the base double round robin before any copies are
            // added, so every copy below is taken from the base rounds only.
            var currentCount = monthMatchLists.Count;
            // The whole part of repeats adds (int)repeats − 1 full copies: 1 adds none, and 3 adds
            // two.
            for (var i = 1; i < (int)repeats; i++)
            {
                for (var x = 0; x < currentCount; x++)
                {
                    var subMatchList = new List<GameClubMatch>();
                    foreach (var match in monthMatchLists[x])
                    {
                        // New match objects are built instead of reusing the originals, because
                        // each round's matches receive their own date further down.
                        subMatchList.Add(new GameClubMatch(league, EGameClubMatch.MainStage, match.HomeClub, match.AwayClub));
                    }

                    monthMatchLists.Add(subMatchList);
                }
            }

            // A fractional repeat (the .5 modes) appends the first currentCount / 2 rounds, which
            // is the first leg again. Six clubs at 1.5 give 10 + 5 = 15 rounds.
            if (repeats % 1 != 0)
            {
                for (var i = 0; i < currentCount / 2; i++)
                {
                    var subMatchList = new List<GameClubMatch>();
                    foreach (var match in monthMatchLists[i])
                    {
                        subMatchList.Add(new GameClubMatch(league, EGameClubMatch.MainStage, match.HomeClub, match.AwayClub));
                    }

                    monthMatchLists.Add(subMatchList);
                }
            }

            // One date is requested per round. All matches of round i share dates[i], and because
            // the dates are sorted, list order is also time order.
            var dates = GetLeagueMatchTermines(league.MainStageStart, league.MainStageEnd, monthMatchLists.Count);
            for (var i = 0; i < monthMatchLists.Count; i++)
            {
                foreach (var cm in monthMatchLists[i])
                {
                    cm.SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
                    cm.Date = dates[i];
                }

                matchList.AddRange(monthMatchLists[i]);
            }

            GameDatabaseService.InsertClubMatchList(matchList);
        }

        /// <summary>
        /// Books whole series in advance, pairing clubs[i] with clubs[Count − 1 − i], so callers
        /// order the list so that the first club meets the last. clubs[i] hosts the first game.
        /// Pairings with odd i are moved by one or two days so that neighbouring pairings play on
        /// different days.
        /// </summary>
        public static void ScheduleLeagueSeasonPlayoffMatchesXvX(GameLeague league, List<GameClub> clubs, DateTime startDate)
        {
            // GetPlayoffWins yields 2, 3 or 4, which gives 3, 5 or 7 games per pairing in the
            // branches below.
            var winning = GetPlayoffWins(league);
            var matchList = new List<GameClubMatch>();

            // One game per pairing; pairings with odd i play a day later.
            if (winning == 1)
            {
                for (var i = 0; i < clubs.Count / 2; i++)
                {
                    var x = (i % 2) == 0;
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(!x ? 1 : 0)));
                }
            }
            else if (winning == 2)
            {
                // Three games on days 0, 2 and 4 (days 1, 3 and 5 for pairings with odd i);
                // clubs[i] hosts the first and third.
                for (var i = 0; i < clubs.Count / 2; i++)
                {
                    var x = (i % 2) == 0;
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(!x ? 1 : 00)));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(2 + (!x ? 1 : 0))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4 + (!x ? 1 : 0))));
                }
            }
            else if (winning == 3)
            {
                // Five games on days 0, 1, 4, 5 and 8 for even i, and days 2, 3, 6, 7 and 9 for
                // odd i. From clubs[i]'s side the pattern is home, home, away, away, home.
                for (var i = 0; i < clubs.Count / 2; i++)
                {
                    var x = (i % 2) == 0;
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(x ? 00 : 2)));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(1 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(5 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(8 + (!x ? 1 : 0))));
                }
            }
            else if (winning == 4)
            {
                // Seven games on days 0, 1, 4, 5, 8, 10 and 12, or 2, 3, 6, 7, 9, 11 and 13 for
                // odd i. From clubs[i]'s side the pattern is home, home, away, away, home, away,
                // home.
                for (var i = 0; i < clubs.Count / 2; i++)
                {
                    var x = (i % 2) == 0;
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(x ? 00 : 2)));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(1 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(5 + (x ? 0 : 2))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(8 + (!x ? 1 : 0))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[clubs.Count - 1 - i], clubs[i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(10 + (!x ? 1 : 0))));
                    matchList.Add(new GameClubMatch(league, EGameClubMatch.Playoff, clubs[i], clubs[clubs.Count - 1 - i], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(12 + (!x ? 1 : 0))));
                }
            }

            // If winning falls outside 1 to 4, matchList stays empty here.
            GameDatabaseService.InsertClubMatchList(matchList);
        }

        /// <summary>
        /// Books the relegation playout for the clubs in the order CheckAndScheduleLeaguePlayout
        /// supplies them, with major-league clubs first. The P11 modes need two entries and P22_T
        /// needs four; any other mode leaves the list empty.
        /// </summary>
        public static void ScheduleLeagueSeasonPlayoutMatches(EGameLeagueRelegation relegation, GameLeague league, List<GameClub> clubs, DateTime startDate)
        {
            var matchList = new List<GameClubMatch>();

            if (relegation == EGameLeagueRelegation.P11_W2)
            {
                // Three games on days 0, 2 and 4; clubs[0] hosts the first and last, clubs[1] the
                // middle one.
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4)));
            }
            else if (relegation == EGameLeagueRelegation.P11_W3)
            {
                // Five games on days 0, 1, 4, 5 and 7; clubs[1] hosts only the second.
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(7)));
            }
            else if (relegation == EGameLeagueRelegation.P11_W4)
            {
                // Seven games on days 0, 1, 4, 5, 7, 9 and 11; clubs[1] hosts only the second.
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(1)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(5)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(7)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(9)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(11)));
            }
            else if (relegation == EGameLeagueRelegation.P22_T)
            {
                // Four-club double round robin with two games on each of days 0, 2, 4, 6, 8 and
                // 10. Every club hosts each of the other three exactly once.
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(0)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[2], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[3], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(2)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[2], clubs[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(4)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[3], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[2], clubs[1], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(6)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[0], clubs[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[3], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(8)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[1], clubs[0], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(10)));
                matchList.Add(new GameClubMatch(league, EGameClubMatch.Playout, clubs[3], clubs[2], GameDatabaseService.Constants.CurrentSeasonYear, startDate.AddDays(10)));
            }

            GameDatabaseService.InsertClubMatchList(matchList);
        }

        /// <summary>
        /// Reads this season's ordered statistics, seeds the playoff slots on the main-stage end
        /// date, and then books at most one round per call: the first round whose participants are
        /// complete.
        /// </summary>
        public static void CheckAndScheduleLeaguePlayoff(GameLeague league)
        {
            // An unsupported playoff setting throws NotSupportedException here, before any
            // statistics are read.
            var playoffClubsCount = GetPlayoffClubsCount(league);
            var statistics = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(league, GameDatabaseService.Constants.CurrentSeasonYear));
            // A flagged winner means the playoff is finished, so the method returns without
            // scheduling anything.
            if (statistics.Any(x => x.IsWinner))
                return;

            if (GameDatabaseService.Constants.CurrentDate == GetMainStateEnd(league))
            {
                // Standard leagues: the top playoffClubsCount clubs in table order get 1 in P8 or
                // P16 and 0 in the other field. The table must hold at least that many clubs.
                if (league.Type == EGameLeague.Standart)
                {
                    for (var i = 0; i < playoffClubsCount; i++)
                    {
                        statistics[i].P8 = (playoffClubsCount == 8 ? 1 : 0);
                        statistics[i].P16 = (playoffClubsCount == 16 ? 1 : 0);
                    }
                }
                else if (league.Type == EGameLeague.Conferences || league.Type == EGameLeague.Divisions)
                {
                    var a = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.A));
                    var b = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.B));

                    // Each conference is ranked on its own and fills half the slots. Positions i
                    // and half − 1 − i get the same value i + 1: for 8 slots, 1st and 4th get 1
                    // and 2nd and 3rd get 2; for 16, the pairs are (1,8)=1, (2,7)=2, (3,6)=3 and
                    // (4,5)=4.
                    for (var i = 0; i < playoffClubsCount / 4; i++)
                    {
                        var c1 = i;
                        var c2 = ((playoffClubsCount / 2) - i - 1);

                        a[c1].P8 = (playoffClubsCount == 8 ? i + 1 : 0);
                        a[c2].P8 = (playoffClubsCount == 8 ? i + 1 : 0);
                        b[c1].P8 = (playoffClubsCount == 8 ? i + 1 : 0);
                        b[c2].P8 = (playoffClubsCount == 8 ? i + 1 : 0);

                        a[c1].P16 = (playoffClubsCount == 16 ? i + 1 : 0);
                        a[c2].P16 = (playoffClubsCount == 16 ? i + 1 : 0);
                        b[c1].P16 = (playoffClubsCount == 16 ? i + 1 : 0);
                        b[c2].P16 = (playoffClubsCount == 16 ? i + 1 : 0);
                    }
                }
            }

            // Rounds are checked from the last one down. A round is booked only when exactly its
            // full number of clubs (2, 4, 8 or 16) has a positive marker in its field.
            if (statistics.Count(x => x.P2 > 0) == 2)
            {
                var clubs = statistics.Where(x => x.P2 > 0).Select(x => x.Club).ToList();
                // Every round's first game is two days after the current date.
                ScheduleLeagueSeasonPlayoffMatchesXvX(league, clubs, GameDatabaseService.Constants.CurrentDate.AddDays(2));
                // Negating the markers for all clubs leaves no positive value, so the next call
                // does not book the same round again. Zeros stay zero and the magnitudes are kept.
                statistics.ForEach(x => x.P2 *= -1);
            }
            else if (statistics.Count(x => x.P4 > 0) == 4)
            {
                var clubs = new List<GameClub>();
                if (league.Type == EGameLeague.Standart)
                {
                    // Standard leagues keep table order, so the top survivor meets the bottom one:
                    // 1st against 4th and 2nd against 3rd.
                    clubs = statistics.Where(x => x.P4 > 0).Select(x => x.Club).ToList();
                }
                else if (league.Type == EGameLeague.Conferences || league.Type == EGameLeague.Divisions)
                {
                    // Each conference's four semifinalists are put in order with the semi_final
                    // option before pairing.
                    var a = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.A).Where(x => x.P4 > 0), semi_final: true).Select(x => x.Club).ToList();
                    var b = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.B).Where(x => x.P4 > 0), semi_final: true).Select(x => x.Club).ToList();

                    // The single pass builds [b0, a0, a1, b1], so a0 meets a1 and b0 meets b1 and
                    // the semifinals stay within each conference.
                    for (var i = 0; i < 1; i++)
                    {
                        clubs.Insert(0, a[i * 2 + 0]);
                        clubs.Add(a[i * 2 + 1]);
                        clubs.Insert(0, b[i * 2 + 0]);
                        clubs.Add(b[i * 2 + 1]);
                    }
                }

                ScheduleLeagueSeasonPlayoffMatchesXvX(league, clubs, GameDatabaseService.Constants.CurrentDate.AddDays(2));
                statistics.ForEach(x => x.P4 *= -1);
            }
            else if (statistics.Count(x => x.P8 > 0) == 8)
            {
                var clubs = new List<GameClub>();
                if (league.Type == EGameLeague.Standart)
                {
                    clubs = statistics.Where(x => x.P8 > 0).Select(x => x.Club).ToList();
                }
                else if (league.Type == EGameLeague.Conferences || league.Type == EGameLeague.Divisions)
                {
                    // The quarter_final ordering is applied to each conference's survivors
                    // separately; each conference must supply four of them.
                    var a = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.A).Where(x => x.P8 > 0), quarter_final: true).Select(x => x.Club).ToList();
                    var b = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.B).Where(x => x.P8 > 0), quarter_final: true).Select(x => x.Club).ToList();

                    // Two passes build [b2, a2, b0, a0, a1, b1, a3, b3]. First against last then
                    // pairs b2–b3, a2–a3, b0–b1 and a0–a1.
                    for (var i = 0; i < 2; i++)
                    {
                        clubs.Insert(0, a[i * 2 + 0]);
                        clubs.Add(a[i * 2 + 1]);
                        clubs.Insert(0, b[i * 2 + 0]);
                        clubs.Add(b[i * 2 + 1]);
                    }
                }

                ScheduleLeagueSeasonPlayoffMatchesXvX(league, clubs, GameDatabaseService.Constants.CurrentDate.AddDays(2));
                statistics.ForEach(x => x.P8 *= -1);
            }
            else if (statistics.Count(x => x.P16 > 0) == 16)
            {
                var clubs = new List<GameClub>();
                if (league.Type == EGameLeague.Standart)
                {
                    clubs = statistics.Where(x => x.P16 > 0).Select(x => x.Club).ToList();
                }
                else if (league.Type == EGameLeague.Conferences || league.Type == EGameLeague.Divisions)
                {
                    // Each conference must supply eight clubs marked in P16, put in order with the
                    // half_final option.
                    var a = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.A).Where(x => x.P16 > 0), half_final: true).Select(x => x.Club).ToList();
                    var b = GameClubStatisticsService.OrderStatistics(statistics.Where(x => x.Conference == EGameClubConference.B).Where(x => x.P16 > 0), half_final: true).Select(x => x.Club).ToList();

                    // Four passes pair a[2k] with a[2k+1] and b[2k] with b[2k+1] for k from 0 to
                    // 3, so first-round ties stay within each conference.
                    for (var i = 0; i < 4; i++)
                    {
                        clubs.Insert(0, a[i * 2 + 0]);
                        clubs.Add(a[i * 2 + 1]);
                        clubs.Insert(0, b[i * 2 + 0]);
                        clubs.Add(b[i * 2 + 1]);
                    }
                }

                ScheduleLeagueSeasonPlayoffMatchesXvX(league, clubs, GameDatabaseService.Constants.CurrentDate.AddDays(2));
                statistics.ForEach(x => x.P16 *= -1);
            }
        }

        /// <summary>
        /// Sets up the playout between the bottom of the major league and the top of the minor
        /// league, and marks the participants with PO = 1.
        /// </summary>
        public static void CheckAndScheduleLeaguePlayout(GameLeague league)
        {
            var pair = GameDatabaseService.GetMajorLeaguePair(league);
            // There is no playout without a pair, or when the pair relegates directly.
            if (pair == null || pair.Relegation == EGameLeagueRelegation.D11 || pair.Relegation == EGameLeagueRelegation.D22)
                return;

            // Both leagues' current-season tables are put in ranking order so that Last picks the
            // bottom club and the IsWinner flag picks the champion.
            var majorStat = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(pair.MajorLeague, GameDatabaseService.Constants.CurrentSeasonYear));
            var minorStat = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(pair.MinorLeague, GameDatabaseService.Constants.CurrentSeasonYear));
            var playoutStartDate = GetPlayoutStart(pair);

            if (pair.Relegation == EGameLeagueRelegation.P11_W2 || pair.Relegation == EGameLeagueRelegation.P11_W3 || pair.Relegation == EGameLeagueRelegation.P11_W4)
            {
                var majorStatistics = majorStat.Last();
                // First throws InvalidOperationException if no minor-league club is flagged as
                // winner yet.
                var minorStatistics = minorStat.First(x => x.IsWinner);
                var clubs = new List<GameClub>();

                // The major-league club goes first, so it hosts the opening playout game.
                clubs.Add(majorStatistics.Club);
                clubs.Add(minorStatistics.Club);
                ScheduleLeagueSeasonPlayoutMatches(pair.Relegation, league, clubs, playoutStartDate);

                // RelegateAndPromoteClubsForAll finds the playout clubs through this marker when
                // it reads this season's statistics one year later.
                majorStatistics.PO = 1;
                minorStatistics.PO = 1;
            }
            else if (pair.Relegation == EGameLeagueRelegation.P22_T)
            {
                // The bottom two of the major league (for 16 clubs, Skip skips 14) face the minor
                // league's winner and runner-up.
                var majorStatistics = majorStat.Skip(majorStat.Count - 2).ToList();
                var minorStatistics = minorStat.Where(x => x.IsWinner || x.IsRunnerUp).ToList();
                var clubs = new List<GameClub>();

                clubs.AddRange(majorStatistics.Select(x => x.Club));
                clubs.AddRange(minorStatistics.Select(x => x.Club));
                ScheduleLeagueSeasonPlayoutMatches(pair.Relegation, league, clubs, playoutStartDate);

                majorStatistics.ForEach(x => x.PO = 1);
                minorStatistics.ForEach(x => x.PO = 1);
            }
        }

        /// <summary>
        /// For each league pair, decides who moves by using the statistics of season
        /// CurrentSeasonYear − 1, then swaps the clubs pairwise through RelegateAndPromoteClub.
        /// </summary>
        public static void RelegateAndPromoteClubsForAll()
        {
            var pairs = GameDatabaseService.GetLeaguePairList();

            foreach (var pair in pairs)
            {
                var relegatedList = new List<GameClub>();
                var promotedList = new List<GameClub>();

                // OrderStatistics returns the table in ranking order, so Last is the bottom club
                // and Skip(Count − 2) gives the bottom two.
                var majorLeagueStatistics = GameDatabaseService.GetClubStatisticsList(pair.MajorLeague, GameDatabaseService.Constants.CurrentSeasonYear - 1).OrderStatistics().ToList();
                var minorLeagueStatistics = GameDatabaseService.GetClubStatisticsList(pair.MinorLeague, GameDatabaseService.Constants.CurrentSeasonYear - 1).OrderStatistics().ToList();

                if (pair.Relegation == EGameLeagueRelegation.D11 || pair.Relegation == EGameLeagueRelegation.D22)
                {
                    if (pair.Relegation == EGameLeagueRelegation.D11)
                    {
                        relegatedList.Add(majorLeagueStatistics.Last().Club);
                        // First throws if no minor-league club from that season is flagged as
                        // winner.
                        promotedList.Add(minorLeagueStatistics.First(x => x.IsWinner).Club);
                    }
                    else if (pair.Relegation == EGameLeagueRelegation.D22)
                    {
                        relegatedList.AddRange(majorLeagueStatistics.Skip(majorLeagueStatistics.Count - 2).Select(x => x.Club));
                        // D22 promotes the minor-league clubs that have a final win or a final
                        // loss recorded in P2_W or P2_L.
                        promotedList.AddRange(minorLeagueStatistics.Where(x => x.P2_W > 0 || x.P2_L > 0).Select(x => x.Club));
                    }
                }
                else if (pair.Relegation == EGameLeagueRelegation.P11_W2 || pair.Relegation == EGameLeagueRelegation.P11_W3 || pair.Relegation == EGameLeagueRelegation.P11_W4)
                {
                    // In a single-series playout the minor-league club moves up only with more
                    // PO_TW than the major-league club. A tie or a lower value leaves both leagues
                    // unchanged.
                    var majorStatistics = majorLeagueStatistics.First(x => x.PO == 1);
                    var minorStatistics = minorLeagueStatistics.First(x => x.PO == 1);

                    if (minorStatistics.PO_TW > majorStatistics.PO_TW)
                    {
                        relegatedList.Add(majorStatistics.Club);
                        promotedList.Add(minorStatistics.Club);
                    }
                }
                else if (pair.Relegation == EGameLeagueRelegation.P22_T)
                {
                    var data = new List<GameClubStatistics>();
                    data.AddRange(majorLeagueStatistics.Where(x => x.PO == 1));
                    data.AddRange(minorLeagueStatistics.Where(x => x.PO == 1));
                    // The four playout clubs are ranked together by their playout results.
                    data = data.OrderStatistics(playout: true);

                    // A minor-league club that finishes first or second is promoted, and a
                    // major-league club that finishes third or fourth is relegated. When each
                    // league supplies two playout clubs, these two counts are equal, so the lists
                    // pair up.
                    for (var i = 0; i <= 1; i++)
                    {
                        if (data[i].Club.League.Id != pair.MajorLeague.Id)
                        {
                            promotedList.Add(data[i].Club);
                        }
                    }
                    for (var i = 2; i <= 3; i++)
                    {
                        if (data[i].Club.League.Id != pair.MinorLeague.Id)
                        {
                            relegatedList.Add(data[i].Club);
                        }
                    }
                }

                // Clubs are paired by list position and each pair swaps leagues. promotedList must
                // hold at least as many entries as relegatedList, or the indexer throws.
                for (var i = 0; i < relegatedList.Count; i++)
                {
                    RelegateAndPromoteClub(pair, relegatedList[i], promotedList[i]);
                }
            }
        }

        /// <summary>
        /// Swaps two clubs between the pair's leagues. Each club takes the other's conference and
        /// division, so it fills the slot the other left and group sizes stay the same. The quality
        /// limits come from the new league.
        /// </summary>
        public static void RelegateAndPromoteClub(GameLeaguePair pair, GameClub relegated, GameClub promoted)
        {
            // Both clubs' conference and division are saved first, because the assignments below
            // overwrite the relegated club's values before the promoted club would read them.
            var relegatedConference = relegated.Conference;
            var relegatedDivision = relegated.Division;
            var promotedConference = promoted.Conference;
            var promotedDivision = promoted.Division;

            relegated.League = pair.MinorLeague;
            relegated.LeagueMinQuality = pair.MinorLeague.MinQuality;
            relegated.LeagueMaxQuality = pair.MinorLeague.MaxQuality;
            relegated.InLeagueQuality = 75;
            relegated.Conference = promotedConference;
            relegated.Division = promotedDivision;

            promoted.League = pair.MajorLeague;
            promoted.LeagueMinQuality = pair.MajorLeague.MinQuality;
            promoted.LeagueMaxQuality = pair.MajorLeague.MaxQuality;
            promoted.InLeagueQuality = 25;
            promoted.Conference = relegatedConference;
            promoted.Division = relegatedDivision;
        }
    }
}
