/*
 * Wraps a single GameMatchResult, set by the constructor and replaceable afterwards.
 */
using ELBELIA.RT.Database.Common;

namespace ELBELIA.RT.Services.Match
{
    public class GameTeamQuickMatchResult
    {
        public GameMatchResult MatchResult { get; set; }

        public GameTeamQuickMatchResult(GameMatchResult matchResult)
        {
            MatchResult = matchResult;
        }
    }
}
