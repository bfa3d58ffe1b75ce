/*
 * Simulates one nation-versus-nation quick match and books its outcome into the World Championship
 * standings. QuickMatch returns early for a played match. Otherwise BeforeNationMatch picks both
 * squads and sets their tactics. Each side then gets a 60-entry formation rotation, and all of
 * this goes to GameTeamQuickMatchService. Afterwards the players' form is shifted by a random
 * amount, and statistics are updated by match type before AfterNationMatch receives the same
 * squads.
 */
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services.Match;
using MoreLinq;
using System.Collections.Generic;

namespace ELBELIA.RT.Services
{
    public static class GameNationMatchService
    {
        /// <summary>
        /// Builds the order in which formations take the ice. It walks time values from the
        /// tactics' maximum down to their minimum and appends every formation index IsInTime
        /// returns for each value. It repeats these passes until exactly 60 entries exist, so a
        /// formation returned for more time values appears more often.
        /// </summary>
        private static List<int> GetNationMatchFormationsQueue(GameNation nation)
        {
            var formationIndexes = new List<int>();
            var count = 60;
            var minimumTime = nation.Tactics.GetMininumTime();
            var maximumTime = nation.Tactics.GetMaximumTime();
            while (formationIndexes.Count < count)
            {
                for (var time = maximumTime; time >= minimumTime; time--)
                {
                    foreach (var formationIndex in nation.Tactics.IsInTime(time))
                    {
                        // Once 60 is reached this break leaves only the inner foreach, but every
                        // later iteration hits it at once, so nothing more is added and the while
                        // ends.
                        if (formationIndexes.Count == count)
                        {
                            break;
                        }
                        formationIndexes.Add(formationIndex);
                    }
                }
            }
            return formationIndexes;
        }

        /// <summary>
        /// Squads are picked before tactics, and ResetMatchProperties runs after
        /// AutoTacticsForNation, so TempTactics is assigned from the tactics just set. Only players
        /// given a formation line are returned, as (nation1, nation2).
        /// </summary>
        public static (List<GamePlayer>, List<GamePlayer>) BeforeNationMatch(GameNationMatch nationMatch, GameNation nation1, GameNation nation2)
        {
            var nation1MatchPlayers = GameNationService.AutoFormationsForNation(nation1);
            var nation2MatchPlayers = GameNationService.AutoFormationsForNation(nation2);
            GameNationService.AutoTacticsForNation(nation1, nationMatch);
            GameNationService.AutoTacticsForNation(nation2, nationMatch);
            GameNationService.ResetMatchProperties(nation1);
            GamePlayerService.ResetMatchProperties(nation1MatchPlayers);
            GameNationService.ResetMatchProperties(nation2);
            GamePlayerService.ResetMatchProperties(nation2MatchPlayers);
            return (nation1MatchPlayers, nation2MatchPlayers);
        }

        public static void AfterNationMatch(GameNationMatch nationMatch, List<GamePlayer> nation1MatchPlayers = null, List<GamePlayer> nation2MatchPlayers = null)
        {
        }

        public static void QuickMatch(GameNationMatch match)
        {
            // This guard keeps a repeated call from simulating the match again and adding its
            // result to the statistics twice.
            if (match.WasPlayed)
            {
                return;
            }
            var (homeNationMatchPlayers, awayNationMatchPlayers) = GameNationMatchService.BeforeNationMatch(match, match.HomeNation, match.AwayNation);
            var homeNationFormationsQueue = GameNationMatchService.GetNationMatchFormationsQueue(match.HomeNation);
            var awayNationFormationsQueue = GameNationMatchService.GetNationMatchFormationsQueue(match.AwayNation);
            match.Result = GameTeamQuickMatchService.SimulateQuickMatch(new GameTeamQuickMatchRequest(false, homeNationMatchPlayers, homeNationFormationsQueue, awayNationMatchPlayers, awayNationFormationsQueue)).MatchResult;
            // Each team gets its own draw. The cast to double before dividing keeps the fraction,
            // so a draw of 3 becomes 0.3 rather than 0.
            GamePlayerService.UpdatePlayersMatchForm(homeNationMatchPlayers, (double)GameRandomService.Random(-5, 5) / 10);
            GamePlayerService.UpdatePlayersMatchForm(awayNationMatchPlayers, (double)GameRandomService.Random(-5, 5) / 10);
            // The comparison is strict, so equal scores make the away nation the winner and the
            // home nation the loser.
            var winner = match.Result.HomeScore > match.Result.AwayScore ? match.HomeNation : match.AwayNation;
            var loser = match.Result.HomeScore > match.Result.AwayScore ? match.AwayNation : match.HomeNation;
            var winnerScore = match.Result.HomeScore > match.Result.AwayScore ? match.Result.HomeScore : match.Result.AwayScore;
            var loserScore = match.Result.HomeScore > match.Result.AwayScore ? match.Result.AwayScore : match.Result.HomeScore;
            var overtime = match.Result.Overtime;
            if (match.Type == Database.Common.EGameNationMatch.MainStage)
            {
                // Arguments follow gp, w, otw, otl, l, gf, ga, tp: 3 points for a regulation win,
                // 2 for an overtime win, 1 for an overtime loss, 0 otherwise. A 4–3 overtime game
                // gives the winner otw 1, gf 4, ga 3, tp 2 and the loser otl 1, gf 3, ga 4, tp 1.
                GameNationStatisticsService.UpdateStatisticsRegular(match.Tournament, winner, 1, overtime is false ? 1 : 0, overtime is true ? 1 : 0, 0, 0, winnerScore, loserScore, overtime is true ? 2 : 3);
                GameNationStatisticsService.UpdateStatisticsRegular(match.Tournament, loser, 1, 0, 0, overtime is true ? 1 : 0, overtime is false ? 1 : 0, loserScore, winnerScore, overtime is true ? 1 : 0);
            }
            else if (match.Type == Database.Common.EGameNationMatch.Playoff)
            {
                // Only a win or loss is passed; UpdateStatisticsPlayoff picks the playoff round
                // from the nation's statistics row.
                GameNationStatisticsService.UpdateStatisticsPlayoff(match.Tournament, winner, 1, 0);
                GameNationStatisticsService.UpdateStatisticsPlayoff(match.Tournament, loser, 0, 1);
            }
            GameNationMatchService.AfterNationMatch(match, homeNationMatchPlayers, awayNationMatchPlayers);
        }
    }
}
