/*
 * Monthly money flows for the user's club are recorded as signed entries in a finances diary.
 * Wages are negative and sponsor, facility and ticket income are positive, each written through
 * AddIntoFinancesDiary with the current season year and month unless given. Matching Get...Income
 * and GetCurrentMonthClubWages methods total the same sources without writing anything, for
 * display. GetTicketsPrice is built from the club's optimal wage bill, and
 * AddCurrentUserFinancesIntoHistory snapshots the balance only on a month's first day.
 */
using System;
using System.Linq;
using RT.Shared;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Services
{
    public static class GameFinancesService
    {
        /// <summary>
        /// Writes one negative Wages entry per player. For a loaned player the wage is split: with
        /// ContractWage 1000 and LoanWage 400, the user club pays 400 when the player currently
        /// plays for it, and otherwise 600. A player with no loan club costs the full ContractWage.
        /// </summary>
        public static void PlayersPayDay(GameClub club)
        {
            var clubPlayerList = GameDatabaseService.GetActiveContractAndCurrentPlayerList(club, true);

            foreach (GamePlayer item in clubPlayerList)
            {
                int expense = 0;

                if (item.LoanClub != null)
                {
                    expense = item.CurrentClub.IsUserClub ? item.LoanWage : item.ContractWage - item.LoanWage;
                }
                else
                {
                    expense = item.ContractWage;
                }

                AddIntoFinancesDiary(EGameFinancesDiary.Wages, -1 * expense);
            }
        }

        /// <summary>
        /// Facilities come from the user's club, while income is computed against the club passed
        /// in. Only positive amounts are recorded, and they are filed under the Sponsors diary
        /// type.
        /// </summary>
        public static void FacilitiesPayDay(GameClub club)
        {
            foreach (var item in GameDatabaseService.User.Club.Facilities)
            {
                int facilityIncome = GameFacilityService.GetFacilityMonthlyIncome(club, item.Type, item.Level);

                if (facilityIncome > 0)
                {
                    AddIntoFinancesDiary(EGameFinancesDiary.Sponsors, facilityIncome);
                }
            }
        }

        /// <summary>
        /// Each sponsor contract from GetUserSponsorContractList(false) adds its Money as one
        /// Sponsors entry.
        /// </summary>
        public static void UserSponsorsPayDay()
        {
            var sponsorList = GameDatabaseService.GetUserSponsorContractList(false);

            foreach (GameUserSponsorContract item in sponsorList)
            {
                AddIntoFinancesDiary(EGameFinancesDiary.Sponsors, item.Money);
            }
        }

        /// <summary>
        /// Gives a symmetric step of 15 per level from -30 to +30, and GetTicketsPrice applies it
        /// to the user's price. Any other enum value throws.
        /// </summary>
        public static int GetTicketsPriceBonusPercents(EGameTicketsPrice ticketsPrice)
        {
            switch (ticketsPrice)
            {
                case EGameTicketsPrice.VeryLow:
                    return -30;

                case EGameTicketsPrice.Low:
                    return -15;

                case EGameTicketsPrice.Normal:
                    return 0;

                case EGameTicketsPrice.High:
                    return 15;

                case EGameTicketsPrice.VeryHigh:
                    return 30;

                default:
                    throw new NotSupportedException(string.Format("Tickets price value [{0}] is not supported!", ticketsPrice));
            }
        }

        /// <summary>
        /// Runs opposite to the ticket bonus: cheaper tickets give +1 or +2 and dearer ones give -1
        /// or -2.
        /// </summary>
        public static int GetHappinessBonusPercents(EGameTicketsPrice ticketsPrice)
        {
            switch (ticketsPrice)
            {
                case EGameTicketsPrice.VeryLow:
                    return 2;

                case EGameTicketsPrice.Low:
                    return 1;

                case EGameTicketsPrice.Normal:
                    return 0;

                case EGameTicketsPrice.High:
                    return -1;

                case EGameTicketsPrice.VeryHigh:
                    return -2;

                default:
                    throw new NotSupportedException(string.Format("Tickets price Value [{0}] is not supported!", ticketsPrice));
            }
        }

        public static int GetTicketsPrice(GameClub club)
        {
            int currentPrice = club.OptimalMonthWages;

            double percents = 0.005;

            // The base price derived from the optimal monthly wage bill is clamped to the range 1
            // to 25 before any bonus.
            int ticketsPrice = Math.Max(1, Math.Min(percents.PercentsToValue((double)currentPrice), 25));

            // Only the user's club has its price shifted by the chosen ticket level. Other clubs
            // keep the clamped base.
            if (club.IsUserClub)
            {
                int percentsBonus = GetTicketsPriceBonusPercents(GameDatabaseService.User.TicketsPrice);

                ticketsPrice = percentsBonus > 0 ? ticketsPrice + percentsBonus.PercentsToValue(ticketsPrice) : ticketsPrice - percentsBonus.PercentsToValue(ticketsPrice);
            }

            return ticketsPrice;
        }

        public static void AddTicketsMoney(GameClubMatch match)
        {
            // Income is attendance times the home club's price, so 5000 spectators at 10 each
            // gives a Tickets entry of 50000.
            int fullMatchIncome = match.Result.Attendance * GetTicketsPrice(match.HomeClub);

            AddIntoFinancesDiary(EGameFinancesDiary.Tickets, fullMatchIncome);
        }

        public static int GetRookiePlayerWage(GameClub club)
        {
            return club.League.WageRookie;
        }

        public static int GetOptimalPlayerWage(GamePlayer player, GameClub club)
        {
            // Passive user-club players are rated as the club's current quality minus their
            // potential, and everyone else by their own quality. Either way the result is forced
            // into 1 to 99 so it can index the league wage table.
            int playerQuality = (player.Type == EGamePlayer.PassiveUserClub ? player.CurrentClub.CurrentQuality - (int)player.Potential : player.Quality).ToRangedNumber(1, 99);

            int wage = club.League.Wages[playerQuality];

            int modifier = 0;

            // Under 22 and over 32 the modifier grows by one per year, so age 19 or 35 both give
            // 3. Ages 22 to 32 keep the table wage unchanged.
            if (player.Age < 22)
            {
                modifier = 22 - player.Age;
            }

            if (player.Age > 32)
            {
                modifier = player.Age - 32;
            }

            return wage - modifier.PercentsToValue(wage);
        }

        public static int GetOptimalMonthClubWages(GameClub club)
        {
            // The optimal bill is the table wage for the club's current quality times the optimum
            // squad size across goalies, defenders and attackers.
            int playersCount = GameSettingsService.OptimumGoalies + GameSettingsService.OptimumDefenders + GameSettingsService.OptimumAttackers;

            return club.League.Wages[club.CurrentQuality] * playersCount;
        }

        public static int GetCurrentMonthClubWages(GameClub club)
        {
            var clubPlayerList = GameDatabaseService.GetActiveContractAndCurrentPlayerList(club, true);

            int wages = 0;

            foreach (GamePlayer item in clubPlayerList)
            {
                if (item.LoanClub != null)
                {
                    // Mirrors PlayersPayDay, but decides loan ownership by comparing the current
                    // club's Id with the given club's Id. Each amount is passed through
                    // ToRoundedNumber before summing.
                    wages += ((item.CurrentClub.Id == club.Id ? item.LoanWage : item.ContractWage - item.LoanWage)).ToRoundedNumber();
                }
                else
                {
                    wages += item.ContractWage.ToRoundedNumber();
                }
            }

            return wages;
        }

        public static int GetCurrentMonthClubFacilitiesIncome(GameClub club)
        {
            int income = 0;

            // Sums facility income like FacilitiesPayDay, except that zero or negative amounts are
            // added here too.
            foreach (var facility in GameDatabaseService.User.Club.Facilities)
            {
                income += GameFacilityService.GetFacilityMonthlyIncome(club, facility.Type, facility.Level);
            }

            return income;
        }

        public static int GetCurrentMonthClubSponsorsIncome(GameClub club)
        {
            int sponsorIncome = 0;

            var sponsorList = GameDatabaseService.GetUserSponsorContractList(false);

            foreach (GameUserSponsorContract item in sponsorList)
            {
                sponsorIncome += item.Money;
            }

            return sponsorIncome;
        }

        /// <summary>
        /// Any missing season year or month falls back to the current season year and the current
        /// date's month.
        /// </summary>
        public static void AddIntoFinancesDiary(EGameFinancesDiary type, int money, int? seasonYear = null, int? month = null)
        {
            var financesDiary = new GameUserFinancesDiary()
            {
                Type = type,
                SeasonYear = seasonYear.HasValue ? seasonYear.Value : GameDatabaseService.Constants.CurrentSeasonYear,
                Month = month.HasValue ? month.Value : GameDatabaseService.Constants.CurrentDate.Month,
                Money = money
            };

            GameDatabaseService.InsertUserFinancesDiary(financesDiary);
        }

        public static void AddCurrentUserFinancesIntoHistory()
        {
            // Runs only on a month's first day. The stored month is the previous one, so on the
            // first of March it records month 2, with the current season year.
            if (GameDatabaseService.Constants.IsMonthFirstDay)
            {
                var currentFinances = new GameUserFinancesHistory()
                {
                    Money = GameDatabaseService.User.Finances,
                    SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear,
                    Month = GameDatabaseService.Constants.CurrentDate.AddMonths(-1).Month
                };

                GameDatabaseService.InsertUserFinancesHistory(currentFinances);
            }
        }
    }
}
