/*
 * Links a user sponsor slot to a sponsor by id, with money, a length in months and an expiry date.
 */
using System;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameUserSponsorContract
    {

        private string _sponsorId;
        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        public int Slot { get; set; }
        public GameSponsor Sponsor
        {
            get { return GameDatabaseService.GetSponsor(_sponsorId); }
            set { _sponsorId = value.Id; }
        }
        public int Money { get; set; }
        public int Months { get; set; }
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// The comparison is strict: on a CurrentDate equal to ExpirationDate the contract is not
        /// yet expired, and any later moment makes it expired.
        /// </summary>
        public bool IsExpired => GameDatabaseService.Constants.CurrentDate > ExpirationDate;

        #endregion

    }

}
