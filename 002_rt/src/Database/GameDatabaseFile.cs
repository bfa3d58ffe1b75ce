/*
 * Aggregates the whole game state into one serializable object: a shared constants record, the
 * current user, and one string-keyed dictionary per entity kind. The kinds run from clubs, leagues
 * and nations to players, statistics, sponsors, messages, finances and the user's negotiations and
 * offers. It holds no logic; code that loads or saves a game reads and writes these properties
 * directly. Every dictionary starts empty, so a fresh instance can be filled by Add calls without
 * null checks, while Constants and User stay null until assigned.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System;
using System.Collections.Generic;

namespace ELBELIA.RT.Database
{
    /// <summary>
    /// [Serializable] marks the object graph for serializers that honour this attribute. Such
    /// serializers also require every type reachable from these properties to be serializable, so a
    /// new property of a non-serializable type would break serialization.
    /// </summary>
    [Serializable]
    public class GameDatabaseFile
    {
        /// <summary>
        /// Null until assigned, unlike the dictionaries below; code reading Constants from a
        /// freshly created instance must expect null.
        /// </summary>
        public GameConstants Constants { get; set; } = null;

        /// <summary>
        /// Single user record, also null on a new instance; the User* dictionaries below are kept
        /// as separate collections beside it.
        /// </summary>
        public GameUser User { get; set; } = null;

        /// <summary>
        /// Keys are plain strings: Dictionary.Add throws on a duplicate key, while the indexer
        /// silently overwrites, so each entity needs a distinct key within its dictionary.
        /// </summary>
        public Dictionary<string, GameClub> ClubDictionary { get; set; } = new Dictionary<string, GameClub>();

        public Dictionary<string, GameClubPair> ClubPairDictionary { get; set; } = new Dictionary<string, GameClubPair>();

        public Dictionary<string, GameClubMatch> ClubMatchDictionary { get; set; } = new Dictionary<string, GameClubMatch>();

        public Dictionary<string, GameClubStatistics> ClubStatisticsDictionary { get; set; } = new Dictionary<string, GameClubStatistics>();

        public Dictionary<string, GameContinent> ContinentDictionary { get; set; } = new Dictionary<string, GameContinent>();

        public Dictionary<string, GameDraftPick> DraftPickDictionary { get; set; } = new Dictionary<string, GameDraftPick>();

        public Dictionary<string, GameLeague> LeagueDictionary { get; set; } = new Dictionary<string, GameLeague>();

        public Dictionary<string, GameLeaguePair> LeaguePairDictionary { get; set; } = new Dictionary<string, GameLeaguePair>();

        public Dictionary<string, GameNation> NationDictionary { get; set; } = new Dictionary<string, GameNation>();

        public Dictionary<string, GameNationMatch> NationMatchDictionary { get; set; } = new Dictionary<string, GameNationMatch>();

        public Dictionary<string, GameNationStatistics> NationStatisticsDictionary { get; set; } = new Dictionary<string, GameNationStatistics>();

        public Dictionary<string, GamePlayer> PlayerDictionary { get; set; } = new Dictionary<string, GamePlayer>();

        public Dictionary<string, GamePlayerQualityChange> PlayerQualityChangeDictionary { get; set; } = new Dictionary<string, GamePlayerQualityChange>();

        public Dictionary<string, GamePlayerStatistics> PlayerStatisticsDictionary { get; set; } = new Dictionary<string, GamePlayerStatistics>();

        public Dictionary<string, GamePlayerTransferHistory> PlayerTransferHistoryDictionary { get; set; } = new Dictionary<string, GamePlayerTransferHistory>();

        public Dictionary<string, GameSponsor> SponsorDictionary { get; set; } = new Dictionary<string, GameSponsor>();

        public Dictionary<string, GameUserStatistics> UserStatisticsDictionary { get; set; } = new Dictionary<string, GameUserStatistics>();

        public Dictionary<string, GameUserMessage> UserMessageDictionary { get; set; } = new Dictionary<string, GameUserMessage>();

        public Dictionary<string, GameUserClubOffer> UserClubOfferDictionary { get; set; } = new Dictionary<string, GameUserClubOffer>();

        public Dictionary<string, GameUserFinancesDiary> UserFinancesDiaryDictionary { get; set; } = new Dictionary<string, GameUserFinancesDiary>();

        public Dictionary<string, GameUserFinancesHistory> UserFinancesHistoryDictionary { get; set; } = new Dictionary<string, GameUserFinancesHistory>();

        /// <summary>
        /// Each negotiation kind (contract, buy, sell, loan in, loan out) has its own dictionary,
        /// so the same key may appear in several of them without clashing.
        /// </summary>
        public Dictionary<string, GameUserPlayerContractNegotiation> UserPlayerContractNegotiationDictionary { get; set; } = new Dictionary<string, GameUserPlayerContractNegotiation>();

        public Dictionary<string, GameUserPlayerBuyNegotiation> UserPlayerBuyNegotiationDictionary { get; set; } = new Dictionary<string, GameUserPlayerBuyNegotiation>();

        public Dictionary<string, GameUserPlayerSellNegotiation> UserPlayerSellNegotiationDictionary { get; set; } = new Dictionary<string, GameUserPlayerSellNegotiation>();

        public Dictionary<string, GameUserPlayerLoanInNegotiation> UserPlayerLoanInNegotiationDictionary { get; set; } = new Dictionary<string, GameUserPlayerLoanInNegotiation>();

        public Dictionary<string, GameUserPlayerLoanOutNegotiation> UserPlayerLoanOutNegotiationDictionary { get; set; } = new Dictionary<string, GameUserPlayerLoanOutNegotiation>();

        public Dictionary<string, GameUserSponsorContract> UserSponsorContractDictionary { get; set; } = new Dictionary<string, GameUserSponsorContract>();

        public Dictionary<string, GameUserSponsorOffer> UserSponsorOfferDictionary { get; set; } = new Dictionary<string, GameUserSponsorOffer>();
    }
}
