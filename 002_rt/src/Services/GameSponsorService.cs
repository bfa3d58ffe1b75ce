/*
 * Generates, accepts and clears the user club's sponsor offers and contracts across six numbered
 * slots. GenerateUserSponsorsOffers may add at most one random offer per loop pass to any slot
 * that has no contract and fewer than three offers. Each offer is priced from the club's optimal
 * month wages and the marketing facility level. AcceptUserSponsorOffer turns an offer into a
 * contract through Map and discards that slot's offers. The two Remove methods bulk-delete the
 * lists fetched with a true flag.
 */
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Database=ELBELIA.RT.Database;
using Entities=ELBELIA.RT.Database.Entities;
using Common=ELBELIA.RT.Database.Common;

namespace ELBELIA.RT.Services
{
    /// <summary>
    /// https://en.wikipedia.org/wiki/Sponsorship
    /// </summary>
    public static class GameSponsorService
    {
        #region Methods : Public

        /// <summary>
        /// Returns true if any offer was created during this call, whether or not it was then
        /// auto-accepted.
        /// </summary>
        public static bool GenerateUserSponsorsOffers()
        {
            // The facility level plus two gives the number of tiers offered. For example,
            // marketing level 1 gives tiers 1 to 3 and nine candidate offers per pass.
            var aSponsorFacilityLevel = 2 + GameFacilityService.GetFacilityLevel(Database.GameDatabaseService.User.Club, Database.Common.EGameFacility.Marketing);
            var aMonthWages = Database.GameDatabaseService.User.Club.OptimalMonthWages;

            var isOfferNew = false;

            for (int i = 1; i <= 6; i++)
            {
                var aContract = Database.GameDatabaseService.GetUserSponsorContract(i);
                var aOfferList = Database.GameDatabaseService.GetUserSponsorOfferList(i);

                // Each slot keeps drawing until it holds three offers or a draw fails, so a slot
                // gains offers only while it is empty of contracts.
                while (aContract == null && aOfferList.Count < 3)
                {
                    // Most draws exceed 5, so a pass usually ends here without creating an offer.
                    if (GameRandomService.Random(0, 100) > 5)
                    {
                        break;
                    }

                    var aOfferListTemp = new List<Common.GameUserSponsorOffer>();

                    for (int j = 0; j < aSponsorFacilityLevel; j++)
                    {
                        var aSponsorTier = j+1;

                        var aTierSponsors = Database.GameDatabaseService.GetSponsorListForUserClub(aSponsorTier);

                        for (int k = 0; k < 3; k++)
                        {
                            var aSponsor = aTierSponsors[GameRandomService.Random(0, aTierSponsors.Count - 1)];
                            
                            // Sponsor Payments : Percentages : Start/End

                            var pStart = aSponsorTier * 5;
                            // Each tier pays a five-point band of monthly wages. For tier 2, that
                            // is 10 to 15 percent.
                            var pEnd = (aSponsorTier+1) * 5;

                            var viStart = pStart.PercentsToValue(aMonthWages);
                            var viEnd = pEnd.PercentsToValue(aMonthWages);
                            var viMoney = GameRandomService.Random(viStart, viEnd);

                            // The duration is always a multiple of three months. For example, a
                            // draw of 4 gives 12 months.
                            var viMonths = GameRandomService.Random(1, 8) * 3;

                            // Sponsor Offer

                            aOfferListTemp.Add(
                                new Common.GameUserSponsorOffer
                                {
                                    Slot = i,
                                    Tier = aSponsorTier,
                                    Sponsor = aSponsor,
                                    Money = viMoney,
                                    Months = viMonths,
                                    ExpirationDate = Database.GameDatabaseService.Constants.CurrentDate.AddDays(GameRandomService.Random(7, 60)),
                                    IsOfferNew = true
                                });
                        }
                    }

                    isOfferNew = true;

                    // Offers : Final
                    var offer = aOfferListTemp[GameRandomService.Random(0, aOfferListTemp.Count - 1)];

                    Database.GameDatabaseService.InsertUserSponsorOffer(offer);
                    Database.GameDatabaseService.InsertUserMessage(
                        Database.Common.EGameUserMessageType.SponsorOffer,
                        "message-sponsor_offer",
                        new string[] { offer.Sponsor.Id ?? "", $"{offer.TotalMoney}", $"{offer.Months}", offer.Id ?? "" });

                    // In automatic mode, offers from the top two available tiers are taken at
                    // once. With a level of 3, tiers 2 and 3 qualify.
                    if (GameSettingsService.AutomaticMode && offer.Tier >= aSponsorFacilityLevel - 1)
                    {
                        AcceptUserSponsorOffer(offer.Id);
                    }

                    // The list is re-read so the three-offer limit counts the offer just inserted,
                    // or none after an acceptance.
                    aOfferList = Database.GameDatabaseService.GetUserSponsorOfferList(i);
                }
            }

            return isOfferNew;
        }

        public static void AcceptUserSponsorOffer(string id)
        {
            var aOffer = Database.GameDatabaseService.GetUserSponsorOffer(id);

            Database.GameDatabaseService.InsertUserSponsorContract(Map(aOffer));
            // All offers in the accepted offer's slot are deleted, including the accepted one,
            // because the contract now fills that slot.
            Database.GameDatabaseService.DeleteUserSponsorOfferList(Database.GameDatabaseService.GetUserSponsorOfferList(aOffer.Slot));
        }

        public static void RemoveExpiredUserSponsorsOffers()
        {
            Database.GameDatabaseService.DeleteUserSponsorOfferList(Database.GameDatabaseService.GetUserSponsorOfferList(true));
        }

        #endregion

        #region Methods : Private

        private static Entities.GameUserSponsorContract Map(Common.GameUserSponsorOffer offer)
        {
            // The contract's expiry is counted from the current date by the offer's months, not
            // from the offer's own expiration date.
            return new Entities.GameUserSponsorContract
            {
                Slot = offer.Slot,
                Sponsor = offer.Sponsor,
                Money = offer.Money,
                Months = offer.Months,
                ExpirationDate = Database.GameDatabaseService.Constants.CurrentDate.AddMonths(offer.Months)
            };
        }

        public static void RemoveExpiredUserSponsorsContracts()
        {
            // Deletes every contract returned for the true flag in a single call.
            Database.GameDatabaseService.DeleteUserSponsorContractList(Database.GameDatabaseService.GetUserSponsorContractList(true));
        }

        #endregion
    }
}
