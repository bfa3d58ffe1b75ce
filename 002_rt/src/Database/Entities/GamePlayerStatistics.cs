/*
 * Keeps one player's season counters for a given league and club in two sets prefixed R_ and P_,
 * plus RaP_ totals that add the two. Averages and save figures are derived on read. The league,
 * club and player are stored as ids resolved through GameDatabaseService.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using static RT.Shared.SharedExtensions;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GamePlayerStatistics
    {

        private string _leagueId;
        private string _clubId;
        private string _playerId;
        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        /// <summary>
        /// Set from the clock's ticks at creation, so records made one after another normally get
        /// rising values; two made within the same tick can tie.
        /// </summary>
        public long Order { get; set; } = DateTime.Now.Ticks;
        public int SeasonYear { get; set; }
        public GameLeague League
        {
            get { return GameDatabaseService.GetLeague(_leagueId); }
            set { _leagueId = value.Id; }
        }
        public GameClub Club
        {
            get { return GameDatabaseService.GetClub(_clubId); }
            set { _clubId = value.Id; }
        }
        public GamePlayer Player
        {
            get { return GameDatabaseService.GetPlayer(_playerId); }
            set { _playerId = value.Id; }
        }
        public EGamePlayerPosition Position { get; set; }
        public int R_GP { get; set; }
        public int R_G { get; set; }
        public int R_A { get; set; }
        public int R_TP => R_G + R_A;
        public int R_SA { get; set; }
        public int R_GA { get; set; }
        public double R_GAA
        {
            get
            {
                // Returns 0 when there are no games or no goals against; otherwise GA is divided
                // by GP and rounded to two places with midpoints away from zero, so 5 over 8 gives
                // 0.625, which rounds to 0.63.
                if (R_GP == 0 || R_GA == 0) return 0;
                return Math.Round((double)R_GA / R_GP, 2, MidpointRounding.AwayFromZero);
            }
        }
        public double R_SVS
        {
            get
            {
                // Returns 100 when there are no shots or no goals against; otherwise it hands
                // saves (SA minus GA) and SA to ToPercents, so 30 shots with 3 goals passes 27 and
                // 30.
                if (R_SA == 0 || R_GA == 0) return 100;
                return ((double)(R_SA - R_GA)).ToPercents(R_SA);
            }
        }
        public int P_GP { get; set; }
        public int P_G { get; set; }
        public int P_A { get; set; }
        public int P_TP => P_G + P_A;
        public int P_SA { get; set; }
        public int P_GA { get; set; }
        public double P_GAA
        {
            get
            {
                if (P_GP == 0 || P_GA == 0) return 0;
                return Math.Round((double)P_GA / P_GP, 2, MidpointRounding.AwayFromZero);
            }
        }
        public double P_SVS
        {
            get
            {
                if (P_SA == 0 || P_GA == 0) return 100;
                return ((double)(P_SA - P_GA)).ToPercents(P_SA);
            }
        }
        public int RaP_GP => R_GP + P_GP;
        public int RaP_G => R_G + P_G;
        public int RaP_A => R_A + P_A;
        public int RaP_TP => R_TP + P_TP;
        public int RaP_SA => R_SA + P_SA;
        public int RaP_GA => R_GA + P_GA;
        /// <summary>
        /// Computed from the summed totals, not from the two averages: R_ 6 GA in 3 GP and P_ 1 GA
        /// in 2 GP give 7 over 5, or 1.4, not the mean of 1.25.
        /// </summary>
        public double RaP_GAA
        {
            get
            {
                if (RaP_GP == 0 || RaP_GA == 0) return 0;
                return Math.Round((double)RaP_GA / RaP_GP, 2, MidpointRounding.AwayFromZero);
            }
        }
        public double RaP_SVS
        {
            get
            {
                if (RaP_SA == 0 || RaP_GA == 0) return 100;
                return ((double)(RaP_SA - RaP_GA)).ToPercents(RaP_SA);
            }
        }

        #endregion

    }

}
