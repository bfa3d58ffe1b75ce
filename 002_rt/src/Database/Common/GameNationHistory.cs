/*
 * Records, for one season, the nation statistics placed first, second and third; the constructor
 * sets only the season, so all three slots stay null until assigned.
 */
using System;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameNationHistory
    {
        public GameSeasonWithText Season { get; set; }
        public GameNationStatistics First { get; set; }
        public GameNationStatistics Second { get; set; }
        public GameNationStatistics Third { get; set; }
        public GameNationHistory(GameSeasonWithText season)
        {
            Season = season;
        }
    }

}
