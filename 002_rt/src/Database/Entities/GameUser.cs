/*
 * Holds the user's name, nation and club (as id strings resolved through GameDatabaseService),
 * board happiness, ticket price, and a finance total computed on demand.
 */
using System;
using System.Linq;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using static RT.Shared.SharedExtensions;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameUser
    {
        private string _nationId;
        private string _clubId;
        #region Static

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        public string Name { get; set; }
        public string Surname { get; set; }
        public string NameAndSurname => Name + " " + Surname;
        public GameNation Nation { get { return GameDatabaseService.GetNation(_nationId); } set { _nationId = value.Id; } }
        /// <summary>
        /// Both setters read value.Id, so assigning null throws.
        /// </summary>
        public GameClub Club { get { return GameDatabaseService.GetClub(_clubId); } set { _clubId = value.Id; } }
        public int BaseAttendance { get; set; }
        /// <summary>
        /// Recomputed on each read: fetches the diary entries for the current season year and sums
        /// each Money after ToRoundedNumber.
        /// </summary>
        public int Finances => GameDatabaseService.GetUserFinancesDiaryList(GameDatabaseService.Constants.CurrentSeasonYear).Sum(x => x.Money.ToRoundedNumber());

        #endregion
        #region Dynamic

        /// <summary>
        /// New users start with happiness 100 and normal ticket prices.
        /// </summary>
        public int BoardHappiness { get; set; } = 100;
        public EGameTicketsPrice TicketsPrice { get; set; } = EGameTicketsPrice.Normal;

        #endregion


        public override string ToString()
        {
            return NameAndSurname;
        }

    }

}
