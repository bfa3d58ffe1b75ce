/*
 * Carries the mutable state of one match action between two nations or two clubs. It holds the
 * home and away sides with their tactics, player lists and running score, the side attacking and
 * defending, the players taking part, and whether the action ended in a goal. Nothing links the
 * attacker/defender fields to the home/away fields, so each group has to be set on its own.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;

namespace ELBELIA.RT.Services.Match
{
    public class GameTeamMatchAction
    {
        /// <summary>
        /// True only when both HomeClub and AwayClub are set; two nations, or a club against a
        /// nation, count as not a club match.
        /// </summary>
        public bool IsClubMatch => HomeClub != null && AwayClub != null;

        public int Hardness { get; set; }

        public int HomeScore { get; set; } = 0;

        public int AwayScore { get; set; } = 0;

        /// <summary>
        /// Shootout attempts and goals are counted per side, apart from HomeScore and AwayScore,
        /// and all start at zero.
        /// </summary>
        public int HomeShootoutAttempts { get; set; } = 0;

        public int HomeShootoutGoals { get; set; } = 0;

        public int AwayShootoutAttempts { get; set; } = 0;

        public int AwayShootoutGoals { get; set; } = 0;

        public GameNation HomeNation { get; set; } = null;

        public GameClub HomeClub { get; set; } = null;

        public GameNation AwayNation { get; set; } = null;

        public GameClub AwayClub { get; set; } = null;

        public EGameFormationTactics HomeTactics { get; set; } = EGameFormationTactics.Basic;

        public EGameFormationTactics AwayTactics { get; set; } = EGameFormationTactics.Basic;

        public List<GamePlayer> HomeMatchPlayers { get; set; } = new List<GamePlayer>();

        public List<GamePlayer> AwayMatchPlayers { get; set; } = new List<GamePlayer>();

        public List<GamePlayer> HomeFormationPlayers { get; set; } = new List<GamePlayer>();

        public List<GamePlayer> AwayFormationPlayers { get; set; } = new List<GamePlayer>();

        public GameNation AttackersNation { get; set; } = null;

        public GameClub AttackersClub { get; set; } = null;

        public GameNation DefendersNation { get; set; } = null;

        public GameClub DefendersClub { get; set; } = null;

        public EGameFormationTactics AttackersTactics { get; set; } = EGameFormationTactics.Basic;

        public EGameFormationTactics DefendersTactics { get; set; } = EGameFormationTactics.Basic;

        public List<GamePlayer> Attackers { get; set; } = new List<GamePlayer>();

        public List<GamePlayer> Defenders { get; set; } = new List<GamePlayer>();

        public List<GameTeamMatchActionMessage> Messages { get; set; } = new List<GameTeamMatchActionMessage>();


        /// <summary>
        /// Players in the current action; each starts null and stays so unless set.
        /// </summary>
        public GamePlayer Attacker { get; set; } = null;

        public GamePlayer Assistant1 { get; set; } = null;

        public GamePlayer Assistant2 { get; set; } = null;

        public GamePlayer Defender { get; set; } = null;

        public GamePlayer Goalie { get; set; } = null;

        public bool IsGoal { get; set; } = false;

        public bool IsKey { get; set; } = false;

        public GamePlayer Scorer { get; set; } = null;

        /// <summary>
        /// Reports only IsGoal and IsKey, e.g. "Is Goal: True, Is Key: False".
        /// </summary>
        public override string ToString()
        {
            return $"Is Goal: {IsGoal}, Is Key: {IsKey}";
        }
    }
}
