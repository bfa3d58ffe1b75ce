/*
 * Checks the user club's state and reports problems: booleans for finances, new sponsor offers and
 * expiring contracts, and lists of messages for positions short of their minimum in the roster or
 * in the formations, where an empty list means nothing was found.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameValidationService
    {
        #region User Club

        public static bool ValidateUserFinances()
        {
            // Zero finances pass; only a negative balance fails.
            return (GameDatabaseService.User.Finances >= 0);
        }
        public static bool ValidateNewSponsorOffers()
        {
            return GameDatabaseService.GetUserSponsorOfferList(false).Count(x => x.IsOfferNew) > 0;
        }

        public static List<string> ValidateUserClubRoster()
        {
            var result = new List<string>();
            foreach (EGamePlayerPosition item in System.Enum.GetValues(typeof(EGamePlayerPosition)))
            {
                //position requirements
                var minValue = GameClubService.GetMinimumPlayersCount(item);
                var count = GameDatabaseService.GetActiveCurrentPlayerList(GameDatabaseService.User.Club, item, false).Count;
                if (count < minValue)
                {
                    // Each entry names the position and its current count, e.g. a club short of
                    // goalies holding one adds "G = 1".
                    result.Add(string.Format("{0} = {1}", item , count));
                }
            }
            return result;
        }

        public static List<string> ValidateUserClubFormations()
        {
            var result = new List<string>();
            foreach (EGamePlayerPosition item in System.Enum.GetValues(typeof(EGamePlayerPosition)))
            {
                //position requirements
                var minValue = GameClubService.GetMinimumPlayersCount(item);
                // Unlike the roster check, only active players placed in a formation are counted.
                var count = GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, item, false).Count;
                if (count < minValue)
                {
                    result.Add(string.Format("{0} = {1}", item, count));
                }
            }
            //at least 5 PP, 4 PK and 5 SO available players
            if (GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, false).Count(x => x.ClubIsAvailableForPP==true) < 5) result.Add("PP !!!");
            if (GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, false).Count(x => x.ClubIsAvailableForPK == true) < 4) result.Add("PK !!!");
            if (GameDatabaseService.GetActiveCurrentPlayerListInFormation(GameDatabaseService.User.Club, false).Count(x => x.ClubIsAvailableForSO == true) < 5) result.Add("SO !!!");

            // The formation list is fetched again for each of the three special-team checks, and
            // their markers follow any position entries.
            return result;
        }

        public static bool ValidateExpiringContracts()
        {
            // True only when the club has no expiring contracts left.
            return (GameTransferService.GetExpiringContractsCount(GameDatabaseService.User.Club) == 0);
        }
        #endregion
    }
}
