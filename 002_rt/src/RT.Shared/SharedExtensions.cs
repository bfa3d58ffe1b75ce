/*
 * Static extension helpers shared across the engine and the UI: clamping and range checks, percent
 * conversions with half-away-from-zero rounding, money and number formatting, diacritic stripping,
 * version text, colour brushes and an in-place shuffle. The percent helpers build on each other:
 * the min-max overload of PercentsToValue calls the two-argument int overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace RT.Shared
{
    public static class SharedExtensions
    {
        #region Number

        /// <summary>
        /// Clamps the value to the range. Example: 120 with 0..100 gives 100, and -5 gives 0. If
        /// min exceeds max, the result is max.
        /// </summary>
        public static int ToRangedNumber(this int value, int min, int max)
            => Math.Min(Math.Max(value, min), max);

        public static double ToRangedNumber(this double value, double min, double max)
            => Math.Min(Math.Max(value, min), max);

        public static bool InRange(this int value, int min, int max)
            => value >= min && value <= max;

        // The size of a share: callers pass negative percents and subtract or flip the sign themselves.
        public static int PercentsToValue(this int percents, int value)
            => (int)Math.Round(Math.Abs(percents) * (double)value / 100, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Like the int overload, it takes the size of the share and rounds it to a whole number.
        /// </summary>
        public static int PercentsToValue(this double percents, double value)
            => (int)Math.Round(Math.Abs(percents) * value / 100, MidpointRounding.AwayFromZero);

        // The point that lies the given percents of the way from min to max.
        public static int PercentsToValue(this int percents, int min, int max)
            => min + percents.PercentsToValue(max - min);

        /// <summary>
        /// A zero total returns 0 instead of dividing. Example: 1 of 3 gives 33.33, rounded to 33;
        /// 1 of 8 gives 12.5, rounded to 13.
        /// </summary>
        public static int ToPercents(this int value, int total)
            => total == 0 ? 0 : (int)Math.Round(value * 100.0 / total, MidpointRounding.AwayFromZero);

        public static double ToPercents(this double value, double total)
            => value * 100 / total;

        /// <summary>
        /// Rounds to the given number of decimals, with halves going away from zero.
        /// </summary>
        public static double ToPercents(this double value, double total, int decimals)
            => Math.Round(value * 100 / total, decimals, MidpointRounding.AwayFromZero);

        // The shares of both sides in their total, for a random 1..100 to pick a side.
        public static (int, int) ToPercents(this int total, int first, int second)
            => total == 0 ? (50, 50) : (first.ToPercents(total), second.ToPercents(total));

        // Money to whole hundreds.
        public static int ToRoundedNumber(this int value)
            => (int)Math.Round(value / 100.0, MidpointRounding.AwayFromZero) * 100;

        /// <summary>
        /// Groups thousands with spaces and sets the sign by hand, because the number is formatted
        /// from its absolute value. Example: -1234567 gives "-1 234 567"; 1500 with plusminus gives
        /// "+1 500"; zero never gets a sign.
        /// </summary>
        public static string ToFormatedNumber(this int value, bool plusminus = false)
        {
            var format = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalDigits = 0 };
            var text = Math.Abs(value).ToString("N0", format);

            if (value < 0) return $"-{text}";
            if (plusminus && value > 0) return $"+{text}";
            return text;
        }

        #endregion

        #region Text

        /// <summary>
        /// FormD splits accented letters into a base letter and non-spacing marks. The marks are
        /// dropped and the rest recomposed, so "Košice" becomes "Kosice".
        /// </summary>
        public static string RemoveDiacritics(this string text, bool toLower)
        {
            var builder = new StringBuilder();
            foreach (var c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }

            var result = builder.ToString().Normalize(NormalizationForm.FormC);
            return toLower ? result.ToLowerInvariant() : result;
        }

        /// <summary>
        /// Build is -1 for a Version made from two parts, so Math.Max shows it as 0. Example: 1.2
        /// gives "1.2.0", and null gives an empty string.
        /// </summary>
        public static string ToFormattedVersion(this Version version)
            => version == null ? "" : $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";

        #endregion

        #region Brushes

        public static SolidColorBrush ToSolidColorBrush(this string color)
            => new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));

        // The brush lightened by the step, the brush, and the brush darkened by the step.
        public static SolidColorBrush[] GetThreeBrushes(this SolidColorBrush brush, int step)
        {
            var color = brush.Color;
            return new[] { step, 0, -step }
                .Select(x => new SolidColorBrush(Color.FromArgb(color.A,
                    (byte)(color.R + x).ToRangedNumber(0, 255),
                    (byte)(color.G + x).ToRangedNumber(0, 255),
                    (byte)(color.B + x).ToRangedNumber(0, 255))))
                .ToArray();
        }

        #endregion

        #region Collections

        /// <summary>
        /// Fisher–Yates: it walks from the end and swaps each slot with a random one at or before
        /// it. Lists of zero or one item are left unchanged.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list, Random random)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                // Next(i + 1) returns 0..i, so an item may stay in place.
                var j = random.Next(i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        #endregion
    }
}
