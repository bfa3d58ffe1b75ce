/*
 * Turns numeric levels and player state into theme brushes for the UI. Each method walks an
 * ordered set of thresholds and returns the brush stored under a ColorTheme key. The player
 * quality brush compares the player's visible quality with the user's club's current quality,
 * giving five bands relative to the user's own strength.
 */
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;

namespace ELBELIA
{
    public static class Extensions
    {
        public static SolidColorBrush ToProgressBarBackgroundBrush(this int value)
        {
            // The arms are checked top to bottom, so 85 gives level-4, 59 gives level-2, and
            // anything below 20, including negatives, gives level-0.
            return value switch
            {
                >= 80 => ColorTheme.GetBrush("brush-level-4"),
                >= 60 => ColorTheme.GetBrush("brush-level-3"),
                >= 40 => ColorTheme.GetBrush("brush-level-2"),
                >= 20 => ColorTheme.GetBrush("brush-level-1"),
                _ => ColorTheme.GetBrush("brush-level-0"),
            };
        }

        public static SolidColorBrush ToSquareBackgroundBrush(this int value)
        {
            // Only the exact values 1 to 4 map to their levels; 0, negatives and anything above 4
            // fall to level-0.
            return value switch
            {
                4 => ColorTheme.GetBrush("brush-level-4"),
                3 => ColorTheme.GetBrush("brush-level-3"),
                2 => ColorTheme.GetBrush("brush-level-2"),
                1 => ColorTheme.GetBrush("brush-level-1"),
                _ => ColorTheme.GetBrush("brush-level-0"),
            };
        }

        public static SolidColorBrush ToQualityBackgroundBrush(this GamePlayer player)
        {
            // Retired players and ex-youth players for other teams
            if (player.Type == EGamePlayer.PassiveUserClub || player.Type == EGamePlayer.Retired)
            {
                return Brushes.White;
            }

            // Calculate background brush of player
            var userQuality = GameDatabaseService.User.Club.CurrentQuality;
            var visibleQuality = player.ToVisibleQuality();
            // The bands are centred on the user's quality. With user quality 50 they are 1..42,
            // 43..46, 47..53, 54..57 and 58..100, so players close to the user's level get
            // level-3. A value matched by none of the ranges returns Transparent.
            if (visibleQuality.InRange(1, userQuality - 8)) return ColorTheme.GetBrush("brush-level-1");
            if (visibleQuality.InRange(userQuality - 7, userQuality - 4)) return ColorTheme.GetBrush("brush-level-2");
            if (visibleQuality.InRange(userQuality - 3, userQuality + 3)) return ColorTheme.GetBrush("brush-level-3");
            if (visibleQuality.InRange(userQuality + 4, userQuality + 7)) return ColorTheme.GetBrush("brush-level-4");
            if (visibleQuality.InRange(userQuality + 8, 100)) return ColorTheme.GetBrush("brush-level-5");
            // Should never happen
            return Brushes.Transparent;
        }

        public static SolidColorBrush ToConditionForegroundBrush(this GamePlayer player)
        {
            // Injury takes precedence over condition. Condition below 85 counts as tired, so 84 is
            // tired and 85 is default.
            if (player.IsInjured)
            {
                return ColorTheme.GetBrush("player-condition-injured-foreground");
            }
            else if (player.Condition < 85)
            {
                return ColorTheme.GetBrush("player-condition-tired-foreground");
            }
            else
            {
                return ColorTheme.GetBrush("player-condition-default-foreground");
            }
        }

        public static SolidColorBrush ToConditionBackgroundBrush(this GamePlayer player)
        {
            // This uses the same precedence and threshold as the foreground method, so the text
            // and background colors always come from the same state.
            if (player.IsInjured)
            {
                return ColorTheme.GetBrush("player-condition-injured-background");
            }
            else if (player.Condition < 85)
            {
                return ColorTheme.GetBrush("player-condition-tired-background");
            }
            else
            {
                return ColorTheme.GetBrush("player-condition-default-background");
            }
        }

        public static SolidColorBrush ToContractBackgroundBrush(this GamePlayer player)
        {
            // A loan takes precedence over contract length. Only exactly one remaining year is
            // marked as expiring.
            if (player.LoanClub != null)
            {
                return ColorTheme.GetBrush("player-contract-loaned-background");
            }
            else if (player.ContractYears == 1)
            {
                return ColorTheme.GetBrush("player-contract-expiring-background");
            }
            else
            {
                return ColorTheme.GetBrush("player-contract-default-background");
            }
        }
    }
}
