/*
 * Holds the game state in memory as static string-keyed concurrent dictionaries and loads it from
 * save files serialized with NetSerializer. ClearDatabase resets constants, user, every entity map
 * and the caches, and the static constructor calls it so no map is null before first use.
 * LoadDatabaseFromFile swaps in copies of the maps read from a file. When caching is enabled in
 * the settings, it then rebuilds lookups from club id to active players and from season year to
 * player statistics. GetDatabaseFileList lists save files with the most recently accessed first,
 * and IsDatabaseFileCompatible only checks whether a file deserializes.
 */
using NetSerializer;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        #region Constants

        /// <summary>
        /// Relative folder scanned by GetDatabaseFileList, resolved against the process's current
        /// working directory rather than the executable's folder.
        /// </summary>
        public const string DEFAULT_SAVES_PATH = "Saves";
        public const string DEFAULT_FILE_PATH = "Data.game";

        #endregion

        #region Properties

        /// <summary>
        /// Set to null by ClearDatabase and taken as-is from the file on load, so callers must
        /// handle null until a save has been loaded.
        /// </summary>
        public static GameConstants Constants { get; set; }
        public static GameUser User { get; set; }

        #region Concurrent Dictionary

        /// <summary>
        /// These maps are never cleared in place: ClearDatabase and LoadDatabaseFromFile assign new
        /// instances, so any reference to an old instance held elsewhere will not see later resets
        /// or loads.
        /// </summary>
        private static ConcurrentDictionary<string, GameClub> ClubDictionary { get; set; }
        private static ConcurrentDictionary<string, GameClubPair> ClubPairDictionary { get; set; }
        private static ConcurrentDictionary<string, GameClubMatch> ClubMatchDictionary { get; set; }
        private static ConcurrentDictionary<string, GameClubStatistics> ClubStatisticsDictionary { get; set; }
        private static ConcurrentDictionary<string, GameContinent> ContinentDictionary { get; set; }
        private static ConcurrentDictionary<string, GameDraftPick> DraftPickDictionary { get; set; }
        private static ConcurrentDictionary<string, GameLeague> LeagueDictionary { get; set; }
        private static ConcurrentDictionary<string, GameLeaguePair> LeaguePairDictionary { get; set; }
        private static ConcurrentDictionary<string, GameNation> NationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameNationMatch> NationMatchDictionary { get; set; }
        private static ConcurrentDictionary<string, GameNationStatistics> NationStatisticsDictionary { get; set; }
        private static ConcurrentDictionary<string, GamePlayer> PlayerDictionary { get; set; }
        private static ConcurrentDictionary<string, GamePlayerQualityChange> PlayerQualityChangeDictionary { get; set; }
        private static ConcurrentDictionary<string, GamePlayerStatistics> PlayerStatisticsDictionary { get; set; }
        private static ConcurrentDictionary<string, GamePlayerTransferHistory> PlayerTransferHistoryDictionary { get; set; }
        private static ConcurrentDictionary<string, GameSponsor> SponsorDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserStatistics> UserStatisticsDictionary { get; set; }

        private static ConcurrentDictionary<string, GameUserMessage> UserMessageDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserClubOffer> UserClubOfferDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserFinancesDiary> UserFinancesDiaryDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserFinancesHistory> UserFinancesHistoryDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserPlayerContractNegotiation> UserPlayerContractNegotiationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserPlayerBuyNegotiation> UserPlayerBuyNegotiationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserPlayerSellNegotiation> UserPlayerSellNegotiationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserPlayerLoanInNegotiation> UserPlayerLoanInNegotiationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserPlayerLoanOutNegotiation> UserPlayerLoanOutNegotiationDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserSponsorContract> UserSponsorContractDictionary { get; set; }
        private static ConcurrentDictionary<string, GameUserSponsorOffer> UserSponsorOfferDictionary { get; set; }

        #endregion

        #region Concurrent Cache

        /// <summary>
        /// Outer key is a club id, with the empty string used as the bucket for free agents; inner
        /// maps go from player id to the player. One cache groups by contract club and the other by
        /// current club, and the two can differ for the same player.
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>> CacheContractClubToActivePlayerList { get; set; }
        private static ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>> CacheCurrentClubToActivePlayerList { get; set; }

        /// <summary>
        /// Keyed by SeasonYear rendered as a string. Each bag holds every statistics entry for that
        /// year, in no particular order.
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentBag<GamePlayerStatistics>> CacheSeasonYearToPlayerStatisticsList { get; set; }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Runs ClearDatabase before any static member is first used, so the maps exist even if no
        /// save is ever loaded.
        /// </summary>
        static GameDatabaseService()
        {
            ClearDatabase();
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Also replaces the caches with empty maps without rebuilding them, so after a reset the
        /// caches stay empty until a load with caching enabled.
        /// </summary>
        public static void ClearDatabase()
        {
            // Reset Properties
            Constants = null;
            User = null;

            ClubDictionary = new ConcurrentDictionary<string, GameClub>();
            ClubPairDictionary = new ConcurrentDictionary<string, GameClubPair>();
            ClubMatchDictionary = new ConcurrentDictionary<string, GameClubMatch>();
            ClubStatisticsDictionary = new ConcurrentDictionary<string, GameClubStatistics>();
            ContinentDictionary = new ConcurrentDictionary<string, GameContinent>();
            DraftPickDictionary = new ConcurrentDictionary<string, GameDraftPick>();
            LeagueDictionary = new ConcurrentDictionary<string, GameLeague>();
            LeaguePairDictionary = new ConcurrentDictionary<string, GameLeaguePair>();
            NationDictionary = new ConcurrentDictionary<string, GameNation>();
            NationMatchDictionary = new ConcurrentDictionary<string, GameNationMatch>();
            NationStatisticsDictionary = new ConcurrentDictionary<string, GameNationStatistics>();
            PlayerDictionary = new ConcurrentDictionary<string, GamePlayer>();
            PlayerQualityChangeDictionary = new ConcurrentDictionary<string, GamePlayerQualityChange>();
            PlayerStatisticsDictionary = new ConcurrentDictionary<string, GamePlayerStatistics>();
            PlayerTransferHistoryDictionary = new ConcurrentDictionary<string, GamePlayerTransferHistory>();
            SponsorDictionary = new ConcurrentDictionary<string, GameSponsor>();
            UserStatisticsDictionary = new ConcurrentDictionary<string, GameUserStatistics>();

            UserMessageDictionary = new ConcurrentDictionary<string, GameUserMessage>();
            UserClubOfferDictionary = new ConcurrentDictionary<string, GameUserClubOffer>();
            UserFinancesDiaryDictionary = new ConcurrentDictionary<string, GameUserFinancesDiary>();
            UserFinancesHistoryDictionary = new ConcurrentDictionary<string, GameUserFinancesHistory>();
            UserPlayerContractNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerContractNegotiation>();
            UserPlayerBuyNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerBuyNegotiation>();
            UserPlayerSellNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerSellNegotiation>();
            UserPlayerLoanInNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerLoanInNegotiation>();
            UserPlayerLoanOutNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerLoanOutNegotiation>();
            UserSponsorContractDictionary = new ConcurrentDictionary<string, GameUserSponsorContract>();
            UserSponsorOfferDictionary = new ConcurrentDictionary<string, GameUserSponsorOffer>();

            // Reset Cache
            CacheContractClubToActivePlayerList = new ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>>();
            CacheCurrentClubToActivePlayerList = new ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>>();

            CacheSeasonYearToPlayerStatisticsList = new ConcurrentDictionary<string, ConcurrentBag<GamePlayerStatistics>>();
        }


        public static List<FileInfo> GetDatabaseFileList()
        {
            // Get Files
            var directories = Directory.GetFiles(DEFAULT_SAVES_PATH);

            // Sorted newest LastAccessTime first, so index 0 is the most recently accessed save.
            // Directory.GetFiles throws if the folder is missing rather than returning an empty
            // result.
            var fileList = directories?.Select(x => new FileInfo(x)).OrderByDescending(x => x.LastAccessTime).ToList();

            return fileList ?? new List<FileInfo>();
        }


        /// <summary>
        /// Deserializes the whole file and treats any exception as incompatible. That covers a
        /// missing file, a locked file and data the serializer cannot read. File.Open with only a
        /// mode asks for read-write access with no sharing, so a file open elsewhere or marked
        /// read-only also reports false.
        /// </summary>
        public static bool IsDatabaseFileCompatible(string fileName)
        {
            try
            {
                using (Stream inputFileStream = File.Open(fileName, FileMode.Open))
                {
                    // The result is discarded because success of the full deserialization is the
                    // whole test.
                    var databaseFile = (GameDatabaseFile)GetSerializer().Deserialize(inputFileStream);

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A missing file returns silently and keeps the current state. Deserialization runs before
        /// any assignment, so a file that fails to read throws and leaves the previous state
        /// untouched. A throw later, while the cache is being built, leaves the new maps in place
        /// with a partly built cache.
        /// </summary>
        public static void LoadDatabaseFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            using (Stream inputFileStream = File.Open(fileName, FileMode.Open))
            {
                var databaseFile = (GameDatabaseFile)GetSerializer().Deserialize(inputFileStream);

                // Constants
                Constants = databaseFile.Constants;

                // User
                User = databaseFile.User;

                // Entities
                ClubDictionary = new ConcurrentDictionary<string, GameClub>(databaseFile.ClubDictionary);
                // Each map is copied into a new ConcurrentDictionary. A map that is null in the
                // file makes its constructor throw ArgumentNullException partway through this
                // block, after the earlier maps have already been replaced.
                ClubPairDictionary = new ConcurrentDictionary<string, GameClubPair>(databaseFile.ClubPairDictionary);
                ClubMatchDictionary = new ConcurrentDictionary<string, GameClubMatch>(databaseFile.ClubMatchDictionary);
                ClubStatisticsDictionary = new ConcurrentDictionary<string, GameClubStatistics>(databaseFile.ClubStatisticsDictionary);
                ContinentDictionary = new ConcurrentDictionary<string, GameContinent>(databaseFile.ContinentDictionary);
                DraftPickDictionary = new ConcurrentDictionary<string, GameDraftPick>(databaseFile.DraftPickDictionary);
                LeagueDictionary = new ConcurrentDictionary<string, GameLeague>(databaseFile.LeagueDictionary);
                LeaguePairDictionary = new ConcurrentDictionary<string, GameLeaguePair>(databaseFile.LeaguePairDictionary);
                NationDictionary = new ConcurrentDictionary<string, GameNation>(databaseFile.NationDictionary);
                NationMatchDictionary = new ConcurrentDictionary<string, GameNationMatch>(databaseFile.NationMatchDictionary);
                NationStatisticsDictionary = new ConcurrentDictionary<string, GameNationStatistics>(databaseFile.NationStatisticsDictionary);
                PlayerDictionary = new ConcurrentDictionary<string, GamePlayer>(databaseFile.PlayerDictionary);
                PlayerQualityChangeDictionary = new ConcurrentDictionary<string, GamePlayerQualityChange>(databaseFile.PlayerQualityChangeDictionary);
                PlayerStatisticsDictionary = new ConcurrentDictionary<string, GamePlayerStatistics>(databaseFile.PlayerStatisticsDictionary);
                PlayerTransferHistoryDictionary = new ConcurrentDictionary<string, GamePlayerTransferHistory>(databaseFile.PlayerTransferHistoryDictionary);
                SponsorDictionary = new ConcurrentDictionary<string, GameSponsor>(databaseFile.SponsorDictionary);
                UserStatisticsDictionary = new ConcurrentDictionary<string, GameUserStatistics>(databaseFile.UserStatisticsDictionary);

                UserMessageDictionary = new ConcurrentDictionary<string, GameUserMessage>(databaseFile.UserMessageDictionary);
                UserClubOfferDictionary = new ConcurrentDictionary<string, GameUserClubOffer>(databaseFile.UserClubOfferDictionary);
                UserFinancesDiaryDictionary = new ConcurrentDictionary<string, GameUserFinancesDiary>(databaseFile.UserFinancesDiaryDictionary);
                UserFinancesHistoryDictionary = new ConcurrentDictionary<string, GameUserFinancesHistory>(databaseFile.UserFinancesHistoryDictionary);
                UserPlayerContractNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerContractNegotiation>(databaseFile.UserPlayerContractNegotiationDictionary);
                UserPlayerBuyNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerBuyNegotiation>(databaseFile.UserPlayerBuyNegotiationDictionary);
                UserPlayerSellNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerSellNegotiation>(databaseFile.UserPlayerSellNegotiationDictionary);
                UserPlayerLoanInNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerLoanInNegotiation>(databaseFile.UserPlayerLoanInNegotiationDictionary);
                UserPlayerLoanOutNegotiationDictionary = new ConcurrentDictionary<string, GameUserPlayerLoanOutNegotiation>(databaseFile.UserPlayerLoanOutNegotiationDictionary);
                UserSponsorContractDictionary = new ConcurrentDictionary<string, GameUserSponsorContract>(databaseFile.UserSponsorContractDictionary);
                UserSponsorOfferDictionary = new ConcurrentDictionary<string, GameUserSponsorOffer>(databaseFile.UserSponsorOfferDictionary);

                // Cache
                if (GameSettingsService.Caching)
                {
                    // Load Cache ContractClubToActivePlayerList and CurrentClubToActivePlayerList
                    CacheContractClubToActivePlayerList = new ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>>();
                    // This block is skipped when caching is off, and then all three caches keep
                    // their previous contents, which are empty after ClearDatabase. Both club
                    // caches are rebuilt from scratch here rather than merged into the old ones.
                    CacheCurrentClubToActivePlayerList = new ConcurrentDictionary<string, ConcurrentDictionary<string, GamePlayer>>();

                    // Create Dictionary for free agents
                    CacheContractClubToActivePlayerList.TryAdd("", new ConcurrentDictionary<string, GamePlayer>());
                    // The empty-string bucket is created first because every active player without
                    // contract years is added to it below without a further existence check.
                    CacheCurrentClubToActivePlayerList.TryAdd("", new ConcurrentDictionary<string, GamePlayer>());

                    // Every club gets an empty bucket up front, so the indexer lookups in the
                    // player loop below find one even for clubs with no players. The ContainsKey
                    // guard skips a second club value that shares an id.
                    foreach (var club in ClubDictionary.Values)
                    {
                        // Create Dictionary for club
                        if (!CacheContractClubToActivePlayerList.ContainsKey(club.Id))
                        {
                            if (!CacheContractClubToActivePlayerList.TryAdd(club.Id, new ConcurrentDictionary<string, GamePlayer>()))
                            {
                                throw new Exception("Cache Problem");
                            }
                        }

                        // Create Dictionary for club
                        if (!CacheCurrentClubToActivePlayerList.ContainsKey(club.Id))
                        {
                            if (!CacheCurrentClubToActivePlayerList.TryAdd(club.Id, new ConcurrentDictionary<string, GamePlayer>()))
                            {
                                throw new Exception("Cache Problem");
                            }
                        }
                    }

                    // Only players of type Active are cached; any other type is skipped. For
                    // example, an active player with ContractYears 3, contract club A and current
                    // club B goes into A's bucket of the contract cache and B's bucket of the
                    // current cache. With ContractYears 0 the player goes into the free-agent
                    // bucket of both caches instead.
                    foreach (var player in PlayerDictionary.Values)
                    {
                        // Check if active player
                        if (player.Type == EGamePlayer.Active && player.ContractYears > 0)
                        {
                            // The indexer needs a bucket for ContractClub.Id, which exists only if
                            // that club is in ClubDictionary; otherwise it throws
                            // KeyNotFoundException. A null ContractClub throws before the lookup.
                            // TryAdd fails if the same player id was already added to this bucket.
                            if (!CacheContractClubToActivePlayerList[player.ContractClub.Id].TryAdd(player.Id, player))
                            {
                                throw new Exception("Cache Problem");
                            }

                            // Same rule for CurrentClub: its id must also have a bucket from the
                            // club loop above.
                            if (!CacheCurrentClubToActivePlayerList[player.CurrentClub.Id].TryAdd(player.Id, player))
                            {
                                throw new Exception("Cache Problem");
                            }
                        }

                        // Add to free agents
                        else if (player.Type == EGamePlayer.Active && player.ContractYears <= 0)
                        {
                            // Players with zero or negative contract years count as free agents in
                            // both caches, whatever their club references hold.
                            if (!CacheContractClubToActivePlayerList[""].TryAdd(player.Id, player))
                            {
                                throw new Exception("Cache Problem");
                            }

                            if (!CacheCurrentClubToActivePlayerList[""].TryAdd(player.Id, player))
                            {
                                throw new Exception("Cache Problem");
                            }
                        }
                    }

                    // Load Cache SeasonYearToPlayerStatisticsList
                    CacheSeasonYearToPlayerStatisticsList = new ConcurrentDictionary<string, ConcurrentBag<GamePlayerStatistics>>();

                    // Statistics are grouped by season year. For example, an entry with SeasonYear
                    // 12 lands in the bag under key "12", which is created on first sight of that
                    // year.
                    foreach (var playerStatistics in PlayerStatisticsDictionary.Values)
                    {
                        if (!CacheSeasonYearToPlayerStatisticsList.ContainsKey($"{playerStatistics.SeasonYear}"))
                        {
                            // The ContainsKey check guards against a second TryAdd for a year
                            // whose bag already exists, so in this single pass TryAdd only runs
                            // for new years.
                            if (!CacheSeasonYearToPlayerStatisticsList.TryAdd($"{playerStatistics.SeasonYear}", new ConcurrentBag<GamePlayerStatistics>()))
                            {
                                throw new Exception("Cache Problem");
                            }
                        }

                        // ConcurrentBag accepts duplicates, so the same statistics object would
                        // appear twice if it were stored under two keys in
                        // PlayerStatisticsDictionary.
                        CacheSeasonYearToPlayerStatisticsList[$"{playerStatistics.SeasonYear}"].Add(playerStatistics);
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new Serializer on each call. NetSerializer needs its root types listed up front
        /// and walks the types they reach, so listing Dictionary&lt;string, GameDatabaseFile&gt;
        /// also covers GameDatabaseFile and its members. A file is only readable by a serializer
        /// built from the same type list.
        /// </summary>
        private static Serializer GetSerializer()
        {
            return new Serializer(new List<Type> { typeof(Dictionary<string, GameDatabaseFile>) });
        }

        #endregion

        #endregion
    }
}
