/*
 * Holds a sponsor's name, image, optional nation and seven independent tier flags.
 */
using System;
using ELBELIA.RT.Graphics;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameSponsor
    {
        #region Static

        private string _nationId;
        public string Key { get; set; }
        public string Name { get; set; }
        public byte[] Image => GameGraphicsService.LoadSponsorImage(this);

        public bool IsGlobal { get; set; }
        public GameNation Nation
        {
            get { return GameDatabaseService.GetNation(_nationId); }
            // value?.Id lets null be assigned, which clears the nation id; the getter then passes
            // null to GetNation.
            set { _nationId = value?.Id; }
        }

        /// <summary>
        /// The tier flags are separate booleans, so a sponsor can be marked for several tiers or
        /// for none.
        /// </summary>
        public bool Tier1 { get; set; }
        public bool Tier2 { get; set; }
        public bool Tier3 { get; set; }
        public bool Tier4 { get; set; }
        public bool Tier5 { get; set; }
        public bool Tier6 { get; set; }
        public bool Tier7 { get; set; }

        #endregion
        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());

        #endregion


        public override string ToString()
        {
            return Name;
        }

    }

}
