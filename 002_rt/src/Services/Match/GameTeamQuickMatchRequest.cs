/*
 * Bundles both sides' player lists and integer queues with a club-match flag. The constructor
 * stores all five as given, without checks, so lists may still be null. Unlike in
 * GameTeamMatchAction, IsClubMatch here is stored rather than derived.
 */
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;

namespace ELBELIA.RT.Services.Match
{
    public class GameTeamQuickMatchRequest
    {
        public bool IsClubMatch { get; set; } = false;

        public List<GamePlayer> HomeMatchPlayers { get; set; } = null;

        public List<int> HomeMatchQueue { get; set; } = null;

        public List<GamePlayer> AwayMatchPlayers { get; set; } = null;

        public List<int> AwayMatchQueue { get; set; } = null;

        public GameTeamQuickMatchRequest(bool isClubMatch, List<GamePlayer> homeMatchPlayers, List<int> homeMatchQueue, List<GamePlayer> awayMatchPlayers, List<int> awayMatchQueue)
        {
            IsClubMatch = isClubMatch;
            HomeMatchPlayers = homeMatchPlayers;
            HomeMatchQueue = homeMatchQueue;
            AwayMatchPlayers = awayMatchPlayers;
            AwayMatchQueue = awayMatchQueue;
        }
    }
}
