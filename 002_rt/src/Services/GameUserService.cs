/*
 * Maintains the user's manager state held on GameDatabaseService.User: board happiness and base
 * attendance, each nudged after matches and clamped to a range, plus club assignment, contract
 * extension and end-of-season club offers. Match updates derive winner and loser from the score,
 * compare club qualities and pass a small delta to the matching Update overload. SetUserClub and
 * StayInUserClub are the season-end paths: both clear pending club offers and store board
 * happiness in the season statistics before changing it. GenerateUserClubOffers widens a quality
 * window around the current club until enough candidates exist, then spreads up to five offers
 * over league, nation and world.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameUserService
    {
        #region Boad Happiness

        /// <summary>
        /// Returns a value clamped to 1..99; the stored value lives in 0..100 and is not changed
        /// here.
        /// </summary>
        public static int GetUserBoardHappiness(bool financialPenalization = true)
        {
            int boadHappiness = GameDatabaseService.User.BoardHappiness;

            if (financialPenalization && GameDatabaseService.User.Finances < 0)
            {
                var monthlyWagesAvg = GameDatabaseService.User.Club.OptimalMonthWages;
                // Integer division counts whole months of wages in the debt, each costing 5
                // points, e.g. finances -25000 with wages 10000 gives 2 and a penalty of 10.
                boadHappiness -= 5 * Math.Abs(GameDatabaseService.User.Finances / monthlyWagesAvg);
            }

            boadHappiness = boadHappiness.ToRangedNumber(1, 99);

            return boadHappiness;
        }

        public static void UpdateUserBoardHappiness(GameClubMatch match)
        {
            // A home score not greater than the away score makes the away club the winner, so a
            // tied result counts as an away win.
            var winnerClub = (match.Result.HomeScore > match.Result.AwayScore)
                ? match.HomeClub :
                match.AwayClub;

            var loserClub = (match.Result.HomeScore > match.Result.AwayScore)
                ? match.AwayClub :
                match.HomeClub;

            var boardHappinness = 0;

            // Beating a weaker club adds 1 and beating an equal or stronger one adds 2; losing to
            // a weaker club costs 3, otherwise 2; a match without the user club passes 0.
            if (GameDatabaseService.User.Club.Id == winnerClub.Id)
            {
                boardHappinness += (winnerClub.CurrentQuality > loserClub.CurrentQuality) ? 1 : 2;
            }
            else if (GameDatabaseService.User.Club.Id == loserClub.Id)
            {
                boardHappinness += (loserClub.CurrentQuality > winnerClub.CurrentQuality) ? -3 : -2;
            }

            UpdateUserBoardHappiness(boardHappinness);
        }

        public static void SetUserBoardHappiness(int value)
        {
            GameDatabaseService.User.BoardHappiness = value;
            // Values outside 0..100 are clamped, so SetUserBoardHappiness(150) stores 100.
            GameDatabaseService.User.BoardHappiness = GameDatabaseService.User.BoardHappiness.ToRangedNumber(0, 100);
        }

        public static void UpdateUserBoardHappiness(int diff)
        {
            GameDatabaseService.User.BoardHappiness += diff;
            GameDatabaseService.User.BoardHappiness = GameDatabaseService.User.BoardHappiness.ToRangedNumber(0, 100);
        }

        #endregion

        #region Base Attendance

        public static void UpdateUserBaseAttendance(GameClubMatch match)
        {
            var winnerClub = (match.Result.HomeScore > match.Result.AwayScore)
                ? match.HomeClub :
                match.AwayClub;

            var loserClub = (match.Result.HomeScore > match.Result.AwayScore)
                ? match.AwayClub :
                match.HomeClub;

            var baseAttendance = 0;

            // Thresholds use >=, so equal quality counts as the expected result: +1 for a win and
            // -2 for a loss, while upsets give +2 and -1; the else branch runs whenever the user
            // club is not the winner.
            if (GameDatabaseService.User.Club.Id == winnerClub.Id)
            {
                baseAttendance += (winnerClub.CurrentQuality >= loserClub.CurrentQuality) ? 1 : 2;
            }
            else
            {
                baseAttendance += (loserClub.CurrentQuality >= winnerClub.CurrentQuality) ? -2 : -1;
            }

            UpdateUserBaseAttendance(baseAttendance);
        }

        public static void SetUserBaseAttendance(int value)
        {
            GameDatabaseService.User.BaseAttendance = value;
            // Base attendance is kept within -50..150.
            GameDatabaseService.User.BaseAttendance = GameDatabaseService.User.BaseAttendance.ToRangedNumber(-50, 150);
        }

        public static void UpdateUserBaseAttendance(int diff)
        {
            GameDatabaseService.User.BaseAttendance += diff;
            GameDatabaseService.User.BaseAttendance = GameDatabaseService.User.BaseAttendance.ToRangedNumber(-50, 150);
        }

        #endregion

        #region User Club

        public static void StayInUserClub()
        {
            // Delete offers
            GameDatabaseService.DeleteUserClubOfferList(GameDatabaseService.GetUserClubOfferList());

            // Diary
            GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.FromLastSeason,
                GameDatabaseService.User.Finances,
                GameDatabaseService.Constants.CurrentSeasonYear + 1,
                7);

            // Statistics
            var seasonUserStatistics = GameDatabaseService.GetUserStatistics(GameDatabaseService.Constants.CurrentSeasonYear);

            // The season record gets the finance-penalized value, while the quality check below
            // uses the unpenalized one, so debt lowers the recorded happiness without affecting
            // the league quality change.
            var boardHappiness = GetUserBoardHappiness(true);
            seasonUserStatistics.BoardHappiness = boardHappiness;

            // Club quality
            if (GameUserService.GetUserBoardHappiness(false) >= 75)
            {
                // At 75 or more league quality rises by 5, at 25 or less it drops by 5, and in
                // between it is unchanged.
                GameDatabaseService.User.Club.InLeagueQuality += 5;
            }
            else if (GameUserService.GetUserBoardHappiness(false) <= 25)
            {
                GameDatabaseService.User.Club.InLeagueQuality -= 5;
            }
            
            // Statistics
            GameUserService.UpdateUserBoardHappiness(33);
            // These resets come after the statistics and quality steps, which must read the
            // season's final happiness; happiness rises by 33 within the 0..100 clamp and
            // attendance restarts at 75.
            GameUserService.SetUserBaseAttendance(75);
        }

        public static void SetUserClub(GameClub club, bool reset)
        {
            // Delete offers
            GameDatabaseService.DeleteUserClubOfferList(GameDatabaseService.GetUserClubOfferList());
            if (reset)
            {
                // Statistics
                var monthWages = GameDatabaseService.User.Club.OptimalMonthWages;

                // monthWages was read from the outgoing club, before the switch below, and bounds
                // the random opening balance of 0..monthWages recorded for the next season.
                var seasonUserStatistics = GameDatabaseService.GetUserStatistics(GameDatabaseService.Constants.CurrentSeasonYear);

                // Happiness is recorded for the finished season before being reset to 100 for the
                // new club.
                var boardHappiness = GetUserBoardHappiness(true);
                seasonUserStatistics.BoardHappiness = boardHappiness;

                GameUserService.SetUserBoardHappiness(100);

                // Diary
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.FromLastSeason,
                    GameRandomService.Random(0, monthWages),
                    GameDatabaseService.Constants.CurrentSeasonYear + 1,
                    7);

                // Messages
                GameDatabaseService.DeleteUserMessageList(GameDatabaseService.GetUserMessageList());

                // Sponsors
                GameDatabaseService.DeleteUserSponsorOfferList(GameDatabaseService.GetUserSponsorOfferList(false));
                // Messages and all sponsor offers and contracts are deleted so the new club starts
                // without them.
                GameDatabaseService.DeleteUserSponsorContractList(GameDatabaseService.GetUserSponsorContractList(false));
            }

            // Set user club
            if (GameDatabaseService.User.Club != null) GameDatabaseService.User.Club.IsUserClub = false;
            // The old club's IsUserClub flag is cleared first so only one club carries it.
            GameDatabaseService.User.Club = club;
            GameDatabaseService.User.Club.IsUserClub = true;

            // Statistics
            GameUserService.SetUserBaseAttendance(75);

            // Contracts
            if(reset)
            {
                // Runs after the switch, so it extends contracts at the new club.
                AutoExtendContractsForUserClub();
            }
        }

        public static void SetUserClubAsRandomClub()
        {
            var clubs = GameDatabaseService.GetClubList(true);
            // Next's upper bound is exclusive, so any index 0..Count-1 can be picked; passing
            // false skips the reset steps of SetUserClub.
            var randomClub = clubs[new Random().Next(0, clubs.Count)];
            SetUserClub(randomClub, false);
        }

        public static void AutoExtendContractsForUserClub()
        {
            foreach (GamePlayer item in GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true))
            {
                if (item.IsRetiring == false && item.IsContractExpiring == true)
                {
                    // Each expiring, non-retiring player is extended at the wage
                    // GetOptimalPlayerWage gives for the player and contract club, taking effect
                    // the day after the current date.
                    GameTransferService.ExtendContract(item, 1, GameFinancesService.GetOptimalPlayerWage(item, item.ContractClub), GameDatabaseService.Constants.CurrentDate.AddDays(1));
                }
            }
        }

        #endregion

        #region User Club Offers

        public static void GenerateUserClubOffers()
        {
            // Check if user is out of work or contract for next season is already signed
            if (GameDatabaseService.GetUserClubOfferList().Count > 0) return;

            // Load Clubs
            var clubList = GameDatabaseService.GetClubList(true).Where(x => x.IsUserClub == false).ToList();

            // Calculate current user club quality
            var userClubQuality = GameDatabaseService.User.Club.CurrentQuality;

            // Get user board happiness
            var boardHappiness = GetUserBoardHappiness();

            // Create range
            var range = (-5 + boardHappiness.PercentsToValue(10));

            // The window spans 20 quality points around the user club, shifted by the
            // happiness-derived range, e.g. quality 60 with range 0 gives 50..70.
            var min = userClubQuality - 10 + range;
            var max = userClubQuality + 10 + range;

            // Create club offer list
            var offerClubList = clubList.Where(x => x.CurrentQuality.InRange(min, max)).ToList();

            // Each pass widens both ends by 3 within 1..99, e.g. 50..70 becomes 47..73, until at
            // least 10 clubs fit.
            while (offerClubList.Count < 10)
            {
                min = (min - 3).ToRangedNumber(1, 99);
                max = (max + 3).ToRangedNumber(1, 99);

                offerClubList = clubList.Where(x => x.CurrentQuality.InRange(min, max)).ToList();
            }

            // The three buckets are disjoint: the user league, other leagues of the user nation,
            // and everything else.
            var inUserLeagueClubs = offerClubList.Where(x => x.League.IsUserLeague).ToList();
            var inUserNationClubs = offerClubList.Where(x => x.League.Nation.IsUserNation == true && x.League.IsUserLeague == false).ToList();
            var restOfTheWorldClubs = offerClubList.Where(x => x.League.IsUserLeague == false && x.League.Nation.IsUserNation == false).ToList();
            var offersCreated = 0;

            // Add offers to database
            if (inUserLeagueClubs.Any())
            {
                // Random(0, Count - 1) is inclusive, so any club in the bucket can be picked; each
                // of the first two buckets gives at most one offer.
                GameDatabaseService.InsertUserClubOffer(new GameUserClubOffer()
                {
                    Club = inUserLeagueClubs[GameRandomService.Random(0, inUserLeagueClubs.Count - 1)]
                });
                offersCreated++;
            }

            if (inUserNationClubs.Any())
            {
                GameDatabaseService.InsertUserClubOffer(new GameUserClubOffer()
                {
                    Club = inUserNationClubs[GameRandomService.Random(0, inUserNationClubs.Count - 1)]
                });
                offersCreated++;
            }

            // World clubs fill up to five offers in total, each pick removed so none repeats;
            // fewer offers result if the bucket runs out.
            for (int i = offersCreated; i < 5 && restOfTheWorldClubs.Count > 0; i++)
            {
                var club = (restOfTheWorldClubs[GameRandomService.Random(0, restOfTheWorldClubs.Count - 1)]);
                GameDatabaseService.InsertUserClubOffer(new GameUserClubOffer()
                {
                    Club = club
                });
                restOfTheWorldClubs.Remove(club);
            }
        }

        #endregion
    }
}
