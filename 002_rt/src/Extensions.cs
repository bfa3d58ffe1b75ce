/*
 * Formats game values for display in a WPF interface and derives the player figures shown to the
 * user from game state. Money, dates, match state and player details are turned into strings, icon
 * URIs or visibility values. Most methods read shared static state: the current date, the user's
 * club and its facilities, settings, and localized text from GameLanguageService keyed by fixed
 * identifiers. So results depend on that state being loaded before they are called. The
 * scouting-based quality methods repeat one calculation and must be kept in step.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Linq;
using System.Windows;
using static RT.Shared.SharedExtensions;

namespace ELBELIA.RT
{
    public static class Extensions
    {
        #region Boolean
        /// <summary>
        /// False maps to Collapsed rather than Hidden, so a hidden element also gives up its layout
        /// space.
        /// </summary>
        public static Visibility ToVisibility(this bool value)
            => value ? Visibility.Visible : Visibility.Collapsed;
        #endregion

        #region Number

        public static string ToMoneyString(this int value, bool plusminus = false, bool monthly = false, bool rounded = true)
        {
            // The stored amount is multiplied by GameSettingsService.Course and rounded before
            // formatting. For example, 1000 with a Course of 2 becomes 2000.
            var number = (int)Math.Round(value * GameSettingsService.Course);
            if (rounded) number = number.ToRoundedNumber();

            // The result is the formatted number, then ",- ", then the currency suffix, and a
            // "/month" abbreviation when monthly is set.
            return number.ToFormatedNumber(plusminus)
                + ",- "
                + GameSettingsService.CurrencySuffix
                + (monthly ? $"/{GameLanguageService.Get("month-short").ToLower()}" : "");
        }

        /// <summary>
        /// For example, 2023 gives 2023-2000+1 = 24 and so "2023/24", while 2008 gives 9, padded to
        /// "2008/09".
        /// </summary>
        public static string ToSeasonString(this int value)
            => $"{value}/{(value - 2000 + 1).ToString().PadLeft(2, '0')}";

        public static string ToMonths(this int months)
            => $"{months}{GameLanguageService.Get("month-short").ToLower()}";

        public static string ToMonthsDays(this DateTime date)
            => ToMonthsDays((date - GameDatabaseService.Constants.CurrentDate).Days);

        public static string ToMonthsDays(this int days)
        {
            if (days == 0) return GameLanguageService.Get("Today");
            if (days <= 30) return $"{days}{GameLanguageService.Get("day-short").ToLower()}";

            // Beyond 30 days the count is shown in 30-day months using Math.Round's default
            // to-even rounding. For example, 45 days gives 1.5, shown as 2, and 75 days gives 2.5,
            // also shown as 2.
            return $"{(int)Math.Round(days / 30.0)}{GameLanguageService.Get("month-short").ToLower()}";
        }

        public static string ToMonthsWeeksDays(this int days)
        {
            if (days == 0) return GameLanguageService.Get("Today");
            if (days <= 30)
            {
                if (days <= 7)
                    return $"{days}{GameLanguageService.Get("day-short").ToLower()}";
                // From 8 to 30 days the count is shown in rounded weeks. For example, 10 days
                // gives 1.43, shown as 1, and 30 days gives 4.29, shown as 4.
                return $"{(int)Math.Round(days / 7.0)}{GameLanguageService.Get("week-short").ToLower()}";
            }

            return $"{(int)Math.Round(days / 30.0)}{GameLanguageService.Get("month-short").ToLower()}";
        }
        #endregion

        #region Date Time
        public static string ToDateString(this DateTime dateTime)
            => dateTime.ToString("d.M.yyyy");

        public static string ToDateTimeString(this DateTime dateTime)
            => dateTime.ToString("d.M.yyyy HH:mm");
        #endregion

        #region Game Match Result

        public static string ToMatchResultString(this GameMatchResult result)
        {
            // A null result gives "vs", as for a fixture with no score yet.
            if (result is null) return "vs";
            // Shootout is tested first, so a result flagged with both overtime and shootout is
            // labelled as a shootout.
            if (result.Shootout == false)
            {
                if (result.Overtime == false)
                    return $"{result.HomeScore} : {result.AwayScore}";
                else return $"{result.HomeScore} : {result.AwayScore} ({GameLanguageService.Get("overtime-short")})";
            }
            else return $"{result.HomeScore} : {result.AwayScore} ({GameLanguageService.Get("shootout-short")})";
        }

        public static string ToMatchPeriodString(this GameMatchProgress matchProgress)
        {
            // For a finished match, overtime is checked before shootout, so a match with both
            // flags set reads as finished after overtime.
            if (matchProgress.IsCompleted)
            {
                if (matchProgress.Overtime == false && matchProgress.Shootout == false)
                    return GameLanguageService.Get("after_match");
                else if (matchProgress.Overtime == true)
                    return GameLanguageService.Get("after_overtime");
                else return GameLanguageService.Get("after_shootout");
            }

            // Regulation minutes 1-20, 21-40 and 41-60 map to the three periods. Minute 0, or
            // anything above 60 without overtime, falls through to an empty string.
            if (matchProgress.Overtime == false && matchProgress.Minute >= 1 && matchProgress.Minute <= 20)
                return GameLanguageService.Get("first_period").ToLower() ?? "";
            if (matchProgress.Overtime == false && matchProgress.Minute >= 21 && matchProgress.Minute <= 40)
                return GameLanguageService.Get("second_period").ToLower() ?? "";
            if (matchProgress.Overtime == false && matchProgress.Minute >= 41 && matchProgress.Minute <= 60)
                return GameLanguageService.Get("third_period").ToLower() ?? "";
            if (matchProgress.Overtime == true && matchProgress.Shootout == false)
                return GameLanguageService.Get("overtime").ToLower() ?? "";
            if (matchProgress.Overtime == true && matchProgress.Shootout == true)
                return GameLanguageService.Get("shootouts").ToLower() ?? "";

            return "";
        }

        public static string ToMatchMinuteString(this GameMatchProgress matchProgress)
        {
            if (matchProgress.IsCompleted)
                return GameLanguageService.Get("match_end");

            // Regulation minutes are shown as they are, and overtime minutes are counted from the
            // end of regulation. For example, minute 63 gives "3 min".
            if (matchProgress.Overtime == false && matchProgress.Minute >= 1 && matchProgress.Minute <= 60)
                return $"{matchProgress.Minute} min";

            if (matchProgress.Overtime)
                return $"{matchProgress.Minute - 60} min";

            return "";
        }

        public static string ToMatchAttendanceString(this GameMatchProgress matchProgress, bool showMoney = false)
        {
            // Zero or negative attendance gives an empty string.
            if (matchProgress.Attendance > 0)
            {
                var result = $"{matchProgress.Attendance} {GameLanguageService.Get("match_attendance").ToLower()}";
                // Revenue is attendance times the ticket price of the user's own club, whichever
                // match this is. It is formatted with a sign and rounded.
                if (showMoney) result += $" ({(matchProgress.Attendance * GameFinancesService.GetTicketsPrice(GameDatabaseService.User.Club)) .ToMoneyString(plusminus: true, monthly: false, rounded: true)})";
                return result;
            }
            return "";
        }


        #endregion

        #region Game Player

        public static string ToLocalizedPosition(this GamePlayer player)
            => GameLanguageService.Get($"position-{player.Position}");
        public static string ToLocalizedPositionShort(this GamePlayer player)
            => GameLanguageService.Get($"position-{player.Position}-short");

        public static int ToVisibleQuality(this GamePlayer player)
        {
            // Without a scouting facility, the level is 0 and so cp is 0.
            var facility = GameDatabaseService.User.Club.Facilities.FirstOrDefault(x => x.Type == EGameFacility.Scouting);
            var facilityLevel = facility?.Level ?? 0;

            var percents = GameFacilityService.GetFacilityPercents(EGameFacility.Scouting);
            // cp is the facility level times the per-level percentage. 100 - cp and the absolute
            // hidden offset are then passed to PercentsToValue.
            var cp =  facilityLevel * percents;

            var aqDown = (100 - cp).PercentsToValue(Math.Abs(player.QualityDownFake));
            // The scaled offsets are taken from and added to the true quality, and each bound is
            // clamped to 1..99.
            var aqDownFix = (player.Quality - aqDown).ToRangedNumber(1, 99);

            var aqUp = (100 - cp).PercentsToValue(Math.Abs(player.QualityUpFake));
            var aqUpFix = (player.Quality + aqUp).ToRangedNumber(1, 99);

            // The midpoint of the two bounds uses integer division, so odd sums are truncated. For
            // example, bounds 60 and 65 give 62.
            return (aqDownFix + aqUpFix) / 2;
        }

        public static string ToVisibleQualityString(this GamePlayer player)
            => ToVisibleQualityString(player.Quality, player.QualityDownFake, player.QualityUpFake);

        /// <summary>
        /// This does the same scouting calculation as ToVisibleQuality, but returns the range
        /// instead of its midpoint.
        /// </summary>
        public static string ToVisibleQualityString(this int quality, int qualityDownFake, int qualityUpFake)
        {
            var facility = GameDatabaseService.User.Club.Facilities.FirstOrDefault(x => x.Type == EGameFacility.Scouting);
            var facilityLevel = facility?.Level ?? 0;

            var percents = GameFacilityService.GetFacilityPercents(EGameFacility.Scouting);
            var cp = facilityLevel * percents;


            var aqDown = (100 - cp).PercentsToValue(Math.Abs(qualityDownFake));
            var aqDownFix = (quality - aqDown).ToRangedNumber(1, 99);

            var aqUp = (100 - cp).PercentsToValue(Math.Abs(qualityUpFake));
            var aqUpFix = (quality + aqUp).ToRangedNumber(1, 99);

            // When both bounds coincide, the true quality is shown instead of a range.
            if (aqDownFix != aqUpFix)
                return $"{aqDownFix}-{aqUpFix}";
            else return $"{quality}";
        }

        public static string ToPotentialString(this GamePlayer player)
            => player.Potential.ToPotentialString();

        public static string ToPotentialString(this EGamePlayerPotential potential)
        {
            switch (potential)
            {
                case EGamePlayerPotential.A:
                    return "A";
                case EGamePlayerPotential.AB:
                    return "A-B";
                case EGamePlayerPotential.B:
                    return "B";
                case EGamePlayerPotential.BC:
                    return "B-C";
                case EGamePlayerPotential.C:
                    return "C";
                case EGamePlayerPotential.CD:
                    return "C-D";
                case EGamePlayerPotential.D:
                    return "D";
                case EGamePlayerPotential.DE:
                    return "D-E";
                case EGamePlayerPotential.E:
                    return "E";
                case EGamePlayerPotential.EF:
                    return "E-F";
                case EGamePlayerPotential.F:
                    return "F";
                // Any value not listed, including an undefined enum value, gives "UNK".
                default: return "UNK";
            }
        }

        public static string ToDraftInfo(this GamePlayer player)
        {
            // A draft position of 0 or below gives an empty string.
            if (player.DraftPosition <= 0) return "";

            return $"#{player.DraftPosition}";
        }

        public static string ToAgeWithBirthdayString(this GamePlayer player)
            => $"{player.Age} {GameLanguageService.Get("years").ToLower()} ({player.BirthDate.ToDateString()})";

        /// <summary>
        /// The age is the retirement season year plus one minus the birth year, ignoring the
        /// birthday. For example, season 2030 and birth year 1995 give 36.
        /// </summary>
        public static string ToRetiredAgeString(this GamePlayer player)
            => $"{player.RetiredSeasonYear + 1 - player.BirthDate.Year} {GameLanguageService.Get("years").ToLower()} ({GameLanguageService.Get("retired")})";

        public static string ToConditionString(this GamePlayer player)
        {
            if (player.IsInjured)
            {
                // While injured, 50 minus the rounded condition is shown as a duration in days.
                // For example, a condition of 36.4 gives 14 days, shown as 2 weeks.
                return (50 - (int)Math.Round(player.Condition)).ToMonthsWeeksDays();
            }

            return $"{(int)Math.Round(player.Condition)}%";
        }

        public static string ToFormString(this GamePlayer player)
        {
            // The sign is chosen after rounding, so values from -0.5 to 0.49 show as "+0".
            if ((int)Math.Round(player.Form) < 0)
                return $"{(int)Math.Round(player.Form)}";
            return $"+{(int)Math.Round(player.Form)}";
        }

        public static string ToGAAString(this double value)
            => $"{value.ToString("F2")}";

        /// <summary>
        /// Exactly 100 is special-cased so it shows as "100%" rather than "100.0%". Other values
        /// keep one decimal, so 91.234 gives "91.2%".
        /// </summary>
        public static string ToSVSString(this double value)
            => value != 100 ? $"{value.ToString("F1")}%" : "100%";

        public static Uri ToMentalityImageUri(this GamePlayer player)
        {
            // Only Defensive and Offensive have an icon. Other mentalities give null.
            switch (player.Mentality)
            {
                case EGamePlayerMentality.Defensive: return new Uri("/Resources/Graphics/Icons/White/Shield_128x128.png", UriKind.RelativeOrAbsolute);
                case EGamePlayerMentality.Offensive: return new Uri("/Resources/Graphics/Icons/White/Swords_128x128.png", UriKind.RelativeOrAbsolute);
                default: return null;
            }
        }

        public static Uri ToFormAttributeImageUri(this GamePlayer player)
        {
            // Only cold and hot streaks have an icon. Every other form attribute gives null.
            switch (player.FormAttribute)
            {
                case EGamePlayerFormAttribute.ColdStreak: return new Uri("/Resources/Graphics/Icons/White/Ice_128x128.png", UriKind.RelativeOrAbsolute);
                case EGamePlayerFormAttribute.HotStreak: return new Uri("/Resources/Graphics/Icons/White/Fire_128x128.png", UriKind.RelativeOrAbsolute);
                default: return null;
            }
        }

        public static string ToFormAttributeTooltip(this GamePlayer player)
            => GameLanguageService.Get($"attribute_form_{player.FormAttribute}");

        public static string ToContractWageString(this GamePlayer player)
        {
            // For a player on loan, the loan wage is appended as a percentage of the contract
            // wage.
            if (player.LoanClub != null)
                return $"{player.ContractWage.ToMoneyString(monthly:true)} ({(player.LoanWage).ToPercents(player.ContractWage)}%)";

            return $"{player.ContractWage.ToMoneyString(monthly: true)}";
        }
        public static string ToContractYearsString(this GamePlayer player)
        {
            // A contract of zero or fewer years gives an empty string.
            if (player.ContractYears <= 0)
                return "";

            return $"{player.ContractYears}s";
        }

        #endregion
    }
}
