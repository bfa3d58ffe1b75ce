/*
 * Keeps one statistics row per club and competition for the current season: it creates the rows at
 * season start, adds match results to the regular-season, playoff and playout counters, and sorts
 * rows for standings and draft order. Each update method fetches one row through
 * GameDatabaseService by league or tournament, club and
 * GameDatabaseService.Constants.CurrentSeasonYear, then changes its fields on the returned object.
 * Playoff rounds are tracked by the P16, P8, P4 and P2 markers: a negative marker selects the
 * round whose win and loss counters take the result, and reaching the series win target copies
 * that marker's absolute value into the next inner round. A finished series also deletes the
 * club's remaining match list for that competition, and for user clubs can change board happiness,
 * base attendance or finances. The update methods only read existing rows and never create them,
 * so the season's rows must already exist, such as those CreateEmptyStatisticsForAll inserts.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System;
using System.Linq;

namespace ELBELIA.RT.Services
{
    /// <summary>
    /// Static because it declares the OrderStatistics extension method, which C# allows only in a
    /// non-generic, non-nested static class.
    /// </summary>
    public static class GameClubStatisticsService
    {
        /// <summary>
        /// Builds a league row for every club returned by GetClubList(true), copying League,
        /// Conference and Division from the club. Clubs whose ChampionsLeagueTournament is
        /// ChampionsLeague also get a second row keyed by Tournament and TournamentGroup. All rows
        /// are inserted together as one list.
        /// </summary>
        public static void CreateEmptyStatisticsForAll()
        {
            //
            // Club List
            //
            var clubList = GameDatabaseService.GetClubList(true);

            //
            // Stastistics
            //
            var clubStatisticsList = new System.Collections.Generic.List<GameClubStatistics>();
            var userStatisticsList = new System.Collections.Generic.List<GameUserStatistics>();
            foreach (var club in clubList)
            {
                //
                // Permanent Season Status
                //
                var clubStatistics = new GameClubStatistics()
                {
                    SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear,
                    League = club.League,
                    Conference = club.Conference,
                    Division = club.Division,
                    Club = club
                };
                if (club.IsUserClub)
                {
                    //
                    // User Season Status
                    //
                    userStatisticsList.Add(new GameUserStatistics()
                    {
                        ClubStatistics = clubStatistics
                    });
                }
                clubStatisticsList.Add(clubStatistics);

                // The tournament row leaves League, Conference and Division unset, so later
                // lookups by tournament find it and lookups by league do not. A qualifying user
                // club has the Champions League prize booked here, once, when the season's rows
                // are created.
                if (club.ChampionsLeagueTournament == EGameClubTournament.ChampionsLeague)
                {
                    //
                    // CL preparation
                    //
                    clubStatistics = new GameClubStatistics()
                    {
                        SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear,
                        Tournament = club.ChampionsLeagueTournament,
                        TournamentGroup = club.ChampionsLeagueTournamentGroup,
                        Club = club,
                    };
                    clubStatisticsList.Add(clubStatistics);

                    //
                    // Prize
                    //
                    if (club.IsUserClub)
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, money: GameClubTournamentService.GetPrizeMoney(EGameClubTournament.ChampionsLeague));
                }
            }
            GameDatabaseService.InsertClubStatisticsList(clubStatisticsList);
            // User statistics are built from the inserted rows, one for each row whose club is a
            // user club. A user club with a Champions League row therefore gets two entries: one
            // wrapping its league row and one wrapping its tournament row.
            GameDatabaseService.InsertUserStatisticsList(clubStatisticsList.Where(x => x.Club.IsUserClub).Select(x => new GameUserStatistics() { ClubStatistics = x }).ToList());
        }
        /// <summary>
        /// Adds one match's regular-season results to the club's league row. Every count defaults
        /// to zero, so callers pass only what changed; for example, a 3–1 win is w: 1, gf: 3, ga: 1
        /// plus its points in tp. Nothing here inserts or saves the row.
        /// </summary>
        public static void UpdateStatisticsRegular(GameLeague league, GameClub club, int w = 0, int otw = 0, int otl = 0, int l = 0, int gf = 0, int ga = 0, int tp = 0)
        {
            var statistics = GameDatabaseService.GetClubStatistics(league, club, GameDatabaseService.Constants.CurrentSeasonYear);
            statistics.W += w;
            statistics.OTW += otw;
            statistics.OTL += otl;
            statistics.L += l;
            statistics.GF += gf;
            statistics.GA += ga;
            statistics.TP += tp;
        }
        /// <summary>
        /// Same accumulation as the league overload, but on the club's tournament row, which is
        /// found by tournament instead of league.
        /// </summary>
        public static void UpdateStatisticsRegular(EGameClubTournament tournament, GameClub club, int w = 0, int otw = 0, int otl = 0, int l = 0, int gf = 0, int ga = 0, int tp = 0)
        {
            var statistics = GameDatabaseService.GetClubStatistics(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear);
            statistics.W += w;
            statistics.OTW += otw;
            statistics.OTL += otl;
            statistics.L += l;
            statistics.GF += gf;
            statistics.GA += ga;
            statistics.TP += tp;
        }
        /// <summary>
        /// Records one playoff result on the club's league row. The round is chosen by the first
        /// negative marker, checked in the order P2, P4, P8, P16, so a club with both P4 and P8
        /// negative is credited in the P4 round. A round ends only when its win counter equals the
        /// target exactly. For example, with a target of 4 and P8 = -3, the fourth win sets P4 to
        /// 3. Losses are counted but never end a round here.
        /// </summary>
        public static void UpdateStatisticsPlayoff(GameLeague league, GameClub club, int w = 0, int l = 0)
        {
            var statistics = GameDatabaseService.GetClubStatistics(league, club, GameDatabaseService.Constants.CurrentSeasonYear);
            // The series win target is taken from club.League, not from the league parameter that
            // was used to fetch the row.
            var wins = GameLeagueService.GetPlayoffWins(club.League);
            if (statistics.P2 < 0)
            {
                statistics.P2_W += w;
                statistics.P2_L += l;
                // Final series won: flag the podium, adjust the board for a user club, then delete
                // the club's remaining playoff matches for this league and season. Each finished
                // round below ends with the same deletion.
                if (statistics.P2_W == wins)
                {
                    //
                    // Playoff winner/runner/third
                    //
                    var list = GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear);
                    statistics.IsWinner = true;
                    // IsWinner is set first so the winner cannot match this search. The runner-up
                    // is then the first row, in the order the list was returned, that reached the
                    // final (P2 not zero).
                    list.First(x => x.P2 != 0 && !x.IsWinner).IsRunnerUp = true;
                    // Third place goes to the semi-final loser (P4 set, P2 zero) ranking best by
                    // the semi_final order: points, GPM, wins, then Id. No match between the two
                    // losers decides it.
                    list.OrderStatistics(semi_final: true).FirstOrDefault(x => x.P4 != 0 && x.P2 == 0).IsThird = true;

                    // Board happiness rises by 10 when the user club wins the title but is not the
                    // first club by InLeagueQuality among the league's rows. Rank is IndexOf plus
                    // one, so a club missing from the list gives 0 and no bonus.
                    if (statistics.Club.IsUserClub)
                    {
                        //
                        // Board Happiness
                        //
                        if (list.Select(x => x.Club).OrderByDescending(x => x.InLeagueQuality).ToList().IndexOf(statistics.Club) + 1 > 1)
                            GameUserService.UpdateUserBoardHappiness(10);
                    }

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(league, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P4 < 0)
            {
                statistics.P4_W += w;
                statistics.P4_L += l;
                if (statistics.P4_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P2 = Math.Abs(statistics.P4);

                    // Winning the semi-final adds 10 board happiness only when the club ranks
                    // below second by InLeagueQuality (rank > 2). Base attendance always rises by
                    // 15.
                    if (statistics.Club.IsUserClub)
                    {
                        //
                        // Board Happiness
                        //
                        if (GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear).Select(x => x.Club).OrderByDescending(x => x.InLeagueQuality).ToList().IndexOf(statistics.Club) + 1 > 2)
                            GameUserService.UpdateUserBoardHappiness(10);

                        //
                        // Attendance
                        //
                        GameUserService.UpdateUserBaseAttendance(15);
                    }

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(league, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P8 < 0)
            {
                statistics.P8_W += w;
                statistics.P8_L += l;
                if (statistics.P8_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P4 = Math.Abs(statistics.P8);

                    // Winning the quarter-final adds 10 board happiness when the club's
                    // InLeagueQuality rank is above 4; for example, the fifth-best club qualifies.
                    // Base attendance rises by 10.
                    if (statistics.Club.IsUserClub)
                    {
                        //
                        // Board Happiness
                        //
                        if (GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear).Select(x => x.Club).OrderByDescending(x => x.InLeagueQuality).ToList().IndexOf(statistics.Club) + 1 > 4)
                            GameUserService.UpdateUserBoardHappiness(10);

                        //
                        // Attendance
                        //
                        GameUserService.UpdateUserBaseAttendance(10);
                    }

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(league, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P16 < 0)
            {
                statistics.P16_W += w;
                statistics.P16_L += l;
                if (statistics.P16_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P8 = Math.Abs(statistics.P16);

                    // Winning the round of 16 adds 10 board happiness when the quality rank is
                    // above 8, and base attendance rises by 5. The bonuses therefore grow the
                    // deeper a user club goes.
                    if (statistics.Club.IsUserClub)
                    {
                        //
                        // Board Happiness
                        //
                        if (GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear).Select(x => x.Club).OrderByDescending(x => x.InLeagueQuality).ToList().IndexOf(statistics.Club) + 1 > 8)
                            GameUserService.UpdateUserBoardHappiness(10);

                        //
                        // Attendance
                        //
                        GameUserService.UpdateUserBaseAttendance(5);
                    }

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(league, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
        }
        /// <summary>
        /// Tournament counterpart with the same round selection and advancement, using
        /// GameClubTournamentService's win target. It makes no board happiness or attendance
        /// changes. Only the final win books a prize for a user club, and that prize is the
        /// ChampionsLeague amount whatever tournament is passed.
        /// </summary>
        public static void UpdateStatisticsPlayoff(EGameClubTournament tournament, GameClub club, int w = 0, int l = 0)
        {
            var statistics = GameDatabaseService.GetClubStatistics(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear);
            var wins = GameClubTournamentService.GetPlayoffWins(tournament);
            if (statistics.P2 < 0)
            {
                statistics.P2_W += w;
                statistics.P2_L += l;
                if (statistics.P2_W == wins)
                {
                    //
                    // Playoff winner/runner/third
                    //
                    var list = GameDatabaseService.GetClubStatisticsList(tournament, GameDatabaseService.Constants.CurrentSeasonYear);
                    statistics.IsWinner = true;
                    // The runner-up and third-place searches run over the tournament's rows only,
                    // so league rows of the same clubs are not affected.
                    list.First(x => x.P2 != 0 && !x.IsWinner).IsRunnerUp = true;
                    list.OrderStatistics(semi_final: true).FirstOrDefault(x => x.P4 != 0 && x.P2 == 0).IsThird = true;

                    //
                    // Prize
                    //
                    if (statistics.Club.IsUserClub)
                        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, money: GameClubTournamentService.GetPrizeMoney(EGameClubTournament.ChampionsLeague));

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P4 < 0)
            {
                statistics.P4_W += w;
                statistics.P4_L += l;
                if (statistics.P4_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P2 = Math.Abs(statistics.P4);

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P8 < 0)
            {
                statistics.P8_W += w;
                statistics.P8_L += l;
                if (statistics.P8_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P4 = Math.Abs(statistics.P8);

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
            else if (statistics.P16 < 0)
            {
                statistics.P16_W += w;
                statistics.P16_L += l;
                if (statistics.P16_W == wins)
                {
                    //
                    // Move Into Next Round
                    //
                    statistics.P8 = Math.Abs(statistics.P16);

                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(tournament, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
        }
        /// <summary>
        /// Adds playout results to the PO_ counters of the club's league row. It then finds the
        /// club league's pair through GetMajorLeaguePair, falling back to GetMinorLeaguePair when
        /// that returns null, to get the playout win target.
        /// </summary>
        public static void UpdateStatisticsPlayout(GameLeague league, GameClub club, int w = 0, int otw = 0, int otl = 0, int l = 0, int gf = 0, int ga = 0, int tp = 0)
        {
            var userStatistics = GameDatabaseService.GetClubStatistics(league, club, GameDatabaseService.Constants.CurrentSeasonYear);
            userStatistics.PO_W += w;
            userStatistics.PO_OTW += otw;
            userStatistics.PO_OTL += otl;
            userStatistics.PO_L += l;
            userStatistics.PO_GF += gf;
            userStatistics.PO_GA += ga;
            userStatistics.PO_TP += tp;

            var pair = GameDatabaseService.GetMajorLeaguePair(club.League) ?? GameDatabaseService.GetMinorLeaguePair(club.League);
            var wins = GameLeagueService.GetPlayoutWins(pair);
            // PO_TW is compared here, not PO_W, and this method does not set it; only an exact
            // match with the target goes on.
            if (userStatistics.PO_TW == wins)
            {
                // Only the P11_W2, P11_W3 and P11_W4 relegation modes delete remaining matches.
                // Those matches are looked up under pair.MajorLeague, not under the league
                // argument.
                if (pair.Relegation == EGameLeagueRelegation.P11_W2 || pair.Relegation == EGameLeagueRelegation.P11_W3 || pair.Relegation == EGameLeagueRelegation.P11_W4)
                {
                    //
                    // Clean Playoff Match List
                    //
                    GameDatabaseService.DeleteClubMatchList(GameDatabaseService.GetClubMatchList(pair.MajorLeague, club, GameDatabaseService.Constants.CurrentSeasonYear, false));
                }
            }
        }

        /// <summary>
        /// Returns a new sorted list. The flags are tested in the order semi_final, quarter_final,
        /// half_final, draft, playout, and the first true one decides; otherwise the regular table
        /// order applies. Descending on a bool puts true first. So quarter_final lists clubs with
        /// |P8| of 1 or 4 first. half_final sorts |P16| ascending, so rows with P16 zero lead.
        /// draft puts clubs with P16 zero first, then those lacking P8, P4 and P2, then
        /// non-winners, with ties by TP ascending, so the champion comes last.
        /// </summary>
        public static System.Collections.Generic.List<GameClubStatistics> OrderStatistics(
            this System.Collections.Generic.IEnumerable<GameClubStatistics> statisticsList,
            bool semi_final = false,
            bool quarter_final = false,
            bool half_final = false,
            bool draft = false,
            bool playout = false)
        {
            //
            // 1. Points
            // 2. Goals
            // 3. Wins
            // 4. Id
            //
            if (semi_final)
                return statisticsList.OrderByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();

            //
            // 1. Final_Position
            // 2. Points
            // 3. Goals
            // 4. Wins
            // 5. Id
            //
            if (quarter_final)
                return statisticsList.OrderByDescending(x => Math.Abs(x.P8) == 1 || Math.Abs(x.P8) == 4).ThenByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();

            //
            // 1. Final_Position
            // 2. Points
            // 3. Goals
            // 4. Wins
            // 5. Id
            //
            if (half_final)
                return statisticsList.OrderBy(x => Math.Abs(x.P16)).ThenByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Id).ToList();

            //
            // 1. Presence P16
            // 2. Presence P8
            // 3. Presence P4
            // 4. Presence P2
            // 5. Presence W1
            // 6. Points
            //
            if (draft)
                return statisticsList.OrderByDescending(x => x.P16 == 0).ThenByDescending(x => x.P8 == 0).ThenByDescending(x => x.P4 == 0).ThenByDescending(x => x.P2 == 0).ThenByDescending(x => !x.IsWinner).ThenBy(x => x.TP).ToList();

            //
            // 1. Points
            // 2. Goals
            // 3. Wins
            // 4. Name
            //
            if (playout)
                return statisticsList.OrderByDescending(x => x.PO_TP).ThenByDescending(x => x.PO_GPM).ThenByDescending(x => x.PO_W).ThenBy(x => x.Club.CurrentName).ToList();

            //
            // 1. Points
            // 2. Goals
            // 3. Wins
            // 4. Name
            //
            return statisticsList.OrderByDescending(x => x.TP).ThenByDescending(x => x.GPM).ThenByDescending(x => x.W).ThenBy(x => x.Club.CurrentName).ToList();
        }
    }
}
