/*
 * Prepares national teams for World Championship matches.
 * NominatePlayersForWorldChampionshipTournament first frees eligible club players and then
 * nominates the best free players of each participating nation. Before each match,
 * AutoFormationsForNation turns the nominated players into a squad with numbered lines and
 * power-play, penalty-kill and shootout flags. AutoTacticsForNation then overwrites the nation's
 * formation tactics with a fixed home or away set, and ResetMatchProperties copies Tactics into
 * TempTactics. Player counts per position come from GameSettingsService.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameNationService
    {
        /// <summary>
        /// D and G map to the defender and goalie settings, and every other position falls through
        /// to the attacker minimum.
        /// </summary>
        public static int GetMinimumPlayersCount(EGamePlayerPosition position)
        {
            return position switch
            {
                EGamePlayerPosition.D => GameSettingsService.MinimumDefenders,
                EGamePlayerPosition.G => GameSettingsService.MinimumGoalies,
                _ => GameSettingsService.MinimumAttackers
            };
        }

        /// <summary>
        /// NominatePlayers uses this optimum per position; the squad builder uses GameClubService's
        /// minimum instead.
        /// </summary>
        public static int GetOptimumPlayersCount(EGamePlayerPosition position)
        {
            return position switch
            {
                EGamePlayerPosition.D => GameSettingsService.OptimumDefenders,
                EGamePlayerPosition.G => GameSettingsService.OptimumGoalies,
                _ => GameSettingsService.OptimumAttackers
            };
        }

        public static bool IsUserNation(GameNation nation)
        {
            return nation.Id == GameDatabaseService.User.Nation.Id;
        }

        public static void ResetMatchProperties(GameNation nation)
        {
            nation.TempTactics = nation.Tactics;
        }

        public static void NominatePlayersForWorldChampionshipTournament(EGameNationTournament tournament)
        {
            // A club's players are marked free for national duty unless the club is in an NHL
            // league and still has club matches listed for the current season.
            foreach (var club in GameDatabaseService.GetClubList(true))
            {
                if (!(club.League.IsNHL && GameDatabaseService.GetClubMatchList(club.League, club, GameDatabaseService.Constants.CurrentSeasonYear, false).Any()))
                {
                    GameDatabaseService.GetActiveCurrentPlayerList(club, true).ForEach(x => x.NationIsFree = true);
                }
            }
            // Freeing must come first, because NominatePlayers only considers players with
            // NationIsFree set.
            GameDatabaseService.GetWorldChampionshipNationList(tournament).ForEach(x =>
            {
                GameNationService.NominatePlayers(x);
            });
        }

        public static void NominatePlayers(GameNation nation)
        {
            GameGeneratorService.GeneratePassiveNationPlayers(nation, true);
            // The candidates are this nation's players who are not injured and are free for
            // national duty.
            var nationPlayerList = GameDatabaseService.GetActiveOrPassiveNationPlayerList().Where(x => x.Nation.Id == nation.Id && !x.IsInjured && x.NationIsFree).ToList();
            foreach (EGamePlayerPosition position in System.Enum.GetValues(typeof(EGamePlayerPosition)))
            {
                var count = GameNationService.GetOptimumPlayersCount(position);
                // Candidates are sorted by CurrentQuality, highest first, so the first count
                // players of each position are nominated.
                var players = nationPlayerList.Where(x => x.Position == position).OrderByDescending(x => x.CurrentQuality).ToList();
                for (var i = 0; i < count; i++)
                {
                    players[i].NationIsNominated = true;
                }
            }
        }

        public static List<GamePlayer> AutoFormationsForNation(GameNation nation)
        {
            var nationPlayerList = GameDatabaseService.GetNominatedPlayerList(nation).ToList();

            // Every nominated player's flags are cleared first, so line assignments and
            // special-team flags from an earlier match do not carry over.
            foreach (var nationPlayer in nationPlayerList)
            {
                nationPlayer.NationFormationIndex = 0;
                nationPlayer.NationIsInMatchSquad = false;
                nationPlayer.NationIsAvailableForPP = false;
                nationPlayer.NationIsAvailableForPK = false;
                nationPlayer.NationIsAvailableForSO = false;
            }

            foreach (EGamePlayerPosition position in System.Enum.GetValues(typeof(EGamePlayerPosition)))
            {
                var minimum = GameClubService.GetMinimumPlayersCount(position);
                // Healthy players of this position rank by CurrentQuality, and on a tie the older
                // player ranks first. Only the minimum count is used, or fewer if not enough are
                // available.
                var playerList = nationPlayerList.Where(x => !x.IsInjured).Where(x => x.Position == position).OrderByDescending(x => x.CurrentQuality).ThenByDescending(x => x.Age).ToList();
                var count = Math.Min(playerList.Count, minimum);
                for (var i = 0; i < count; i++)
                {
                    var player = playerList[i];
                    player.NationIsInMatchSquad = true;
                    player.NationFormationIndex = position == EGamePlayerPosition.D ? i / 2 + 1 : i + 1;
                }
                if (position != EGamePlayerPosition.G)
                {
                    playerList = nationPlayerList.Where(x => x.Position != EGamePlayerPosition.G).Where(x => x.NationIsInMatchSquad && new[] { 1 }.Contains(x.NationFormationIndex)).ToList();
                    foreach (var player in playerList)
                    {
                        player.NationIsAvailableForPP = true;
                    }
                    playerList = nationPlayerList.Where(x => x.Position != EGamePlayerPosition.G).Where(x => x.NationIsInMatchSquad && new[] { 3 }.Contains(x.NationFormationIndex)).ToList();
                    foreach (var player in playerList)
                    {
                        player.NationIsAvailableForPK = true;
                    }
                }
            }

            // Up to five squad forwards, neither goalies nor defenders, are ranked by age plus
            // quality. Age 30 with quality 70 (100) beats age 22 with quality 75 (97).
            var shootoutPlayerList = nationPlayerList.Where(x => x.NationIsInMatchSquad && x.Position != EGamePlayerPosition.G && x.Position != EGamePlayerPosition.D).OrderByDescending(x => x.Age + x.CurrentQuality).Take(5).ToList();
            foreach (var shootoutPlayer in shootoutPlayerList)
            {
                shootoutPlayer.NationIsAvailableForSO = true;
            }

            // Players without a line keep index 0 from the reset, so only squad members are
            // returned.
            return nationPlayerList.Where(x => x.NationFormationIndex > 0).ToList();
        }

        /// <summary>
        /// The nation is home when its Id equals the match's HomeNation Id. Home sides get more
        /// offensive tactics and longer ice time on the first lines, and away sides more defensive
        /// ones. Any previous values are replaced.
        /// </summary>
        public static void AutoTacticsForNation(GameNation nation, GameNationMatch match)
        {
            if (match.HomeNation.Id == nation.Id)
            {
                nation.Tactics.TacticsF1 = EGameFormationTactics.Offensive;
                nation.Tactics.TimeF1 = EGameFormationTime.Above;

                nation.Tactics.TacticsF2 = EGameFormationTactics.Normal;
                nation.Tactics.TimeF2 = EGameFormationTime.Above;

                nation.Tactics.TacticsF3 = EGameFormationTactics.Normal;
                nation.Tactics.TimeF3 = EGameFormationTime.Average;

                nation.Tactics.TacticsF4 = EGameFormationTactics.Counter;
                nation.Tactics.TimeF4 = EGameFormationTime.Average;
            }
            else
            {
                nation.Tactics.TacticsF1 = EGameFormationTactics.Normal;
                nation.Tactics.TimeF1 = EGameFormationTime.Average;

                nation.Tactics.TacticsF2 = EGameFormationTactics.Normal;
                nation.Tactics.TimeF2 = EGameFormationTime.Below;

                nation.Tactics.TacticsF3 = EGameFormationTactics.Counter;
                nation.Tactics.TimeF3 = EGameFormationTime.Below;

                nation.Tactics.TacticsF4 = EGameFormationTactics.Defensive;
                nation.Tactics.TimeF4 = EGameFormationTime.Minimum;
            }
        }
    }
}
