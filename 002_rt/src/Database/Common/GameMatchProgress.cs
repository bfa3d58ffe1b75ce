/*
 * Holds the running state of one match, with scores, minute, overtime and shootout counters and a
 * completion flag, and formats the score line for display.
 */
using System;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameMatchProgress
    {
        public int Attendance { get; set; }
        public int HomeScore { get; set; }
        public int AwayScore { get; set; }
        public int Minute { get; set; }
        public bool Overtime { get; set; }
        public bool Shootout { get; set; }
        public int HomeShootoutAttempts { get; set; }
        public int HomeShootoutGoals { get; set; }
        public int AwayShootoutAttempts { get; set; }
        public int AwayShootoutGoals { get; set; }
        public bool IsCompleted { get; set; }



        /// <summary>
        /// Shootout is checked first, so it wins over Overtime: home 3, away 3 and shootout goals
        /// 2:1 give 3 - 3 (SO 2:1), while Overtime alone gives 3 - 3 (OT); shootout attempts are
        /// never shown.
        /// </summary>
        public override string ToString()
        {
            if (!Shootout)
            {
                if (!Overtime)
                {
                    return $"{HomeScore} - {AwayScore}";
                }
                return $"{HomeScore} - {AwayScore} (OT)";
            }
            return $"{HomeScore} - {AwayScore} (SO {HomeShootoutGoals}:{AwayShootoutGoals})";
        }
    }

}
