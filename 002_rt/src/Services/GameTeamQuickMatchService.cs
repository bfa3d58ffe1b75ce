/*
 * Simulates a hockey match as 60 regulation ticks, then up to 5 sudden-death overtime ticks and
 * finally a shootout if still tied, returning the score wrapped in GameTeamQuickMatchResult. Each
 * tick picks the lines on ice from the home and away queues, rolls whether a goal happens and,
 * with a second roll weighted by quality, which side gets the chance. Goals, assists, shots and
 * goals against are counted on the players' Temp fields, regulation goals and saves also shift
 * match form, and every tick drains condition for the players on ice. Both queues need at least 60
 * entries.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services.Match;
using RT.Shared;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameTeamQuickMatchService
    {
        #region Public Methods

        public static GameTeamQuickMatchResult SimulateQuickMatch(GameTeamQuickMatchRequest request)
        {
            var result = new GameMatchResult();
            // Whole-roster quality sums stay fixed for the match and scale each tick's line
            // quality, so a deeper roster strengthens every line.
            var homeTotalQuality = request.HomeMatchPlayers.Sum(x => x.CurrentQuality);
            var awayTotalQuality = request.AwayMatchPlayers.Sum(x => x.CurrentQuality);

            // Queue index i picks the line for tick i, so HomeMatchQueue and AwayMatchQueue are
            // read at indexes 0 through 59.
            for (int i = 0; i < 60; i++)
            {
                //Choose current mixture
                var homeMatchPlayers = request.IsClubMatch == true
                    ? GamePlayerService.GetClubFormationPlayers(request.HomeMatchPlayers, request.HomeMatchQueue[i])
                    : GamePlayerService.GetNationFormationPlayers(request.HomeMatchPlayers, request.HomeMatchQueue[i]);
                var homeTotalQualityInPlay = homeMatchPlayers.Sum(x => x.CurrentQuality);
                var awayMatchPlayers = request.IsClubMatch == true
                    ? GamePlayerService.GetClubFormationPlayers(request.AwayMatchPlayers, request.AwayMatchQueue[i])
                    : GamePlayerService.GetNationFormationPlayers(request.AwayMatchPlayers, request.AwayMatchQueue[i]);
                var awayTotalQualityInPlay = awayMatchPlayers.Sum(x => x.CurrentQuality);

                //Was there a goal
                var random = GameRandomService.Random(0, 100);
                // Each side's weight is its line quality times its roster quality, e.g. home 50 ×
                // 200 = 10000 against away 40 × 180 = 7200; the chance goes to home when random
                // (0..100) is at most Item1 and to away otherwise, and this same test is repeated
                // below for scorer, assistants, goalie, score and form.
                var random01 = (homeTotalQualityInPlay * homeTotalQuality + awayTotalQualityInPlay * awayTotalQuality).ToPercents((homeTotalQualityInPlay * homeTotalQuality), (awayTotalQualityInPlay * awayTotalQuality));

                // This roll is independent of random; values 0..9 out of 0..100 give a goal in
                // about 9.9% of ticks.
                if (GameRandomService.Random(0, 100) < 10) //goal
                {
                    //Goal scored
                    var goalPlayer = GamePlayerService.GetRandomAttacker((random <= random01.Item1)
                        ? homeMatchPlayers
                        : awayMatchPlayers);

                    var asistPlayer = GamePlayerService.GetRandomAssistant((random <= random01.Item1)
                        ? homeMatchPlayers
                        : awayMatchPlayers, goalPlayer);

                    var asistPlayer02 = GamePlayerService.GetRandomAssistant((random <= random01.Item1)
                        ? homeMatchPlayers
                        : awayMatchPlayers, goalPlayer, asistPlayer);

                    // The goalie is taken from the opposite line, the one that conceded.
                    var goalie = GamePlayerService.GetGoalie((random <= random01.Item1)
                        ? awayMatchPlayers
                        : homeMatchPlayers);

                    goalPlayer.TempGoals++;
                    asistPlayer.TempAssists++;
                    asistPlayer02.TempAssists++;

                    goalie.TempShootsAgain++;
                    goalie.TempGoalsAgain++;

                    //Update result
                    result.HomeScore += (random <= random01.Item1) ? 1 : 0; //home
                    // The two tests are complementary, so exactly one side's score rises per goal.
                    result.AwayScore += (random > random01.Item1) ? 1 : 0; //away

                    //Update player form
                    GamePlayerService.UpdatePlayersMatchForm((random <= random01.Item1)
                    ? GamePlayerService.GetPlayersExcept(homeMatchPlayers, EGamePlayerPosition.G )
                    : GamePlayerService.GetPlayersExcept(awayMatchPlayers, EGamePlayerPosition.G), 0.1);

                    // Skaters of the scoring line gain 0.1 form above and the conceding line's
                    // skaters lose 0.2 here; goalies are excluded from both and handled
                    // separately.
                    GamePlayerService.UpdatePlayersMatchForm((random <= random01.Item1)
                        ? GamePlayerService.GetPlayersExcept(awayMatchPlayers, EGamePlayerPosition.G)
                        : GamePlayerService.GetPlayersExcept(homeMatchPlayers, EGamePlayerPosition.G), -0.2);

                    // These individual changes add to any line-wide change above, so the scorer
                    // and assistants can gain more than their line.
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer>() { goalPlayer }, 0.2);

                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer>() { asistPlayer, asistPlayer02 }, 0.1);

                    // The conceding goalie loses 0.1 form.
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer>() { goalie }, -0.1);
                }
                else
                {
                    //Goal denied
                    var goalie = GamePlayerService.GetGoalie((random <= random01.Item1)
                        ? awayMatchPlayers
                        : homeMatchPlayers);

                    // A denied chance still counts as a shot against the defending goalie, and
                    // each save adds 0.01 form.
                    goalie.TempShootsAgain++;
                    
                    //Update player form
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer>() { goalie }, 0.01);
                }

                //Update player condition
                GamePlayerService.UpdatePlayersMatchCondition(homeMatchPlayers);
                // Condition is drained for both lines every tick, whether or not a goal happened.
                GamePlayerService.UpdatePlayersMatchCondition(awayMatchPlayers);
            }

            // Ties after 60 ticks go to overtime; the Overtime flag stays set even when the
            // shootout decides the game.
            if (result.HomeScore == result.AwayScore)
            {
                result.Overtime = true;

                //4 on 4 OT
                for (int i = 0; i < 5; i++)
                {
                    // Overtime reuses queue entries 0..4, so its lines match the first five
                    // regulation ticks.
                    var homeMatchPlayers = request.IsClubMatch == true
                        ? GamePlayerService.GetClubFormationPlayers(request.HomeMatchPlayers, request.HomeMatchQueue[i])
                        : GamePlayerService.GetNationFormationPlayers(request.HomeMatchPlayers, request.HomeMatchQueue[i]);
                    var homeTotalQualityInPlay = homeMatchPlayers.Sum(x => x.CurrentQuality);
                    var awayMatchPlayers = request.IsClubMatch == true
                        ? GamePlayerService.GetClubFormationPlayers(request.AwayMatchPlayers, request.AwayMatchQueue[i])
                        : GamePlayerService.GetNationFormationPlayers(request.AwayMatchPlayers, request.AwayMatchQueue[i]);
                    var awayTotalQualityInPlay = awayMatchPlayers.Sum(x => x.CurrentQuality);

                    //Was there a goal
                    var random = GameRandomService.Random(0, 100);
                    var random01 = (homeTotalQualityInPlay * homeTotalQuality + awayTotalQualityInPlay * awayTotalQuality).ToPercents((homeTotalQualityInPlay * homeTotalQuality), (awayTotalQualityInPlay * awayTotalQuality));
                    // Overtime goals are likelier, 0..24 out of 0..100 or about 24.8%, and change
                    // no player form.
                    if (GameRandomService.Random(0, 100) < 25) //goal
                    {
                        //Goal scored
                        var goalPlayer = GamePlayerService.GetRandomAttacker((random <= random01.Item1)
                            ? homeMatchPlayers
                            : awayMatchPlayers);

                        var asistPlayer = GamePlayerService.GetRandomAssistant((random <= random01.Item1)
                            ? homeMatchPlayers
                            : awayMatchPlayers, goalPlayer);

                        var asistPlayer02 = GamePlayerService.GetRandomAssistant((random <= random01.Item1)
                            ? homeMatchPlayers
                            : awayMatchPlayers, goalPlayer, asistPlayer);

                        var goalie = GamePlayerService.GetGoalie((random <= random01.Item1)
                            ? awayMatchPlayers
                            : homeMatchPlayers);

                        goalPlayer.TempGoals++;
                        asistPlayer.TempAssists++;
                        asistPlayer02.TempAssists++;

                        goalie.TempShootsAgain++;
                        goalie.TempGoalsAgain++;

                        //Update result
                        result.HomeScore += (random <= random01.Item1) ? 1 : 0; //home
                        result.AwayScore += (random > random01.Item1) ? 1 : 0; //away
                    }
                    else
                    {
                        //Goal denied
                        var goalie = GamePlayerService.GetGoalie((random <= random01.Item1)
                            ? awayMatchPlayers
                            : homeMatchPlayers);

                        goalie.TempShootsAgain++;
                    }

                    //Update player condition
                    GamePlayerService.UpdatePlayersMatchCondition(homeMatchPlayers);
                    GamePlayerService.UpdatePlayersMatchCondition(awayMatchPlayers);

                    // Sudden death: the first overtime goal ends the match and skips the shootout.
                    if (result.HomeScore != result.AwayScore) return new GameTeamQuickMatchResult(result);
                }
            }

            if (result.HomeScore == result.AwayScore)
            {
                //Shootout
                result.Shootout = true;
                var random = GameRandomService.Random(0, 100);
                // The shootout side is weighted by roster quality alone, without line quality.
                var random01 = (homeTotalQuality + awayTotalQuality).ToPercents((homeTotalQuality), (awayTotalQuality));
                // The shootout winner gets one added goal, so the final score is never tied.
                result.HomeScore += (random <= random01.Item1) ? 1 : 0;
                result.AwayScore += (random > random01.Item1) ? 1 : 0;

                //Shootout stats
                var winnerGoal = GameRandomService.Random(3, 5);
                // Shootout goal counts keep the winner ahead: a winner on 4 or 5 leaves the loser
                // one fewer, e.g. 5–4, while a winner on 3 leaves the loser 0..2.
                var loserGoal = (winnerGoal > 3) ? winnerGoal - 1 : GameRandomService.Random(0, 2);

                result.HomeShootoutGoals = (random <= random01.Item1) ? winnerGoal : loserGoal;
                result.AwayShootoutGoals = (random > random01.Item1) ? winnerGoal : loserGoal;

            }

            return new GameTeamQuickMatchResult(result);
        }

        #endregion
    }
}
