/*
 * Creates per-season statistics rows for players, keyed by player, current club (loan club before
 * contract club) and CurrentSeasonYear, and adds match counts to a row's regular-season or playoff
 * totals. Rows must exist before the update methods run: they look the row up with
 * GetPlayerStatistics and change it directly. Each update stamps Order with the current clock
 * ticks, and the update methods return the changed row.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using System;
using System.Collections.Generic;

namespace ELBELIA.RT.Services
{
    public static class GamePlayerStatisticsService
    {
        /// <summary>
        /// Only players with a running contract get a row, and all rows are inserted in a single
        /// call.
        /// </summary>
        public static void CreateEmptyStatisticsForAll()
        {
            var playerList = GameDatabaseService.GetActivePlayerList();
            var playerStatisticsList = new List<GamePlayerStatistics>();

            foreach (var player in playerList)
            {
                if (!player.IsContractExpired)
                {
                    var playerStatistics = new GamePlayerStatistics
                    {
                        SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear,
                        League = player.CurrentClub.League,
                        Club = player.CurrentClub,
                        Player = player,
                        Position = player.Position
                    };

                    playerStatisticsList.Add(playerStatistics);
                }
            }

            GameDatabaseService.InsertPlayerStatisticsList(playerStatisticsList);
        }

        public static void CreateEmptyStatistics(GamePlayer player)
        {
            // Inserts only when no row exists yet for this player, club and season, so a player
            // moving to a new club during a season gets a separate row for it.
            if (GameDatabaseService.GetPlayerStatistics(player, player.CurrentClub, GameDatabaseService.Constants.CurrentSeasonYear) == null)
            {
                GameDatabaseService.InsertPlayerStatistics(new GamePlayerStatistics
                {
                    SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear,
                    League = GameDatabaseService.GetClub(player.CurrentClub.Id).League,
                    Club = player.CurrentClub,
                    Player = player,
                    Position = player.Position,
                    Order = DateTime.Now.Ticks
                });
            }
        }

        public static GamePlayerStatistics UpdateStatisticsRegular(GamePlayer player, int gp = 0, int g = 0, int a = 0, int sa = 0, int ga = 0)
        {
            // Expects the row to exist already (for instance made by CreateEmptyStatistics); a
            // missing row would make the next line throw.
            var statistics = GameDatabaseService.GetPlayerStatistics(player, player.CurrentClub, GameDatabaseService.Constants.CurrentSeasonYear);

            statistics.Order = DateTime.Now.Ticks;
            statistics.R_GP += gp;
            statistics.R_G += g;
            statistics.R_A += a;
            statistics.R_SA += sa;
            statistics.R_GA += ga;

            return statistics;
        }

        public static GamePlayerStatistics UpdateStatisticsPlayoff(GamePlayer player, int gp = 0, int g = 0, int a = 0, int sa = 0, int ga = 0)
        {
            // Same lookup and precondition as the regular-season update, but it adds to the P_
            // playoff totals.
            var statistics = GameDatabaseService.GetPlayerStatistics(player, player.CurrentClub, GameDatabaseService.Constants.CurrentSeasonYear);

            statistics.Order = DateTime.Now.Ticks;
            statistics.P_GP += gp;
            statistics.P_G += g;
            statistics.P_A += a;
            statistics.P_SA += sa;
            statistics.P_GA += ga;

            return statistics;
        }
    }
}
