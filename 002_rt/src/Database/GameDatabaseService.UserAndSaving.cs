/*
 * Saves, reloads and queries the game's in-memory state, which is held in shared static
 * dictionaries on this partial class. SaveDatabaseToFile copies each dictionary into a plain
 * Dictionary, wraps the copies with the constants and user in a GameDatabaseFile, and serializes
 * that through the serializer from GetSerializer. AutoSave deletes earlier autosave files and then
 * saves under the name GetDefaultFileName builds, so its file pattern and that name format must
 * stay in step. Reset discards the current state by loading the default database file. The
 * remaining helpers insert, look up, list and delete user-side records keyed by their Id: inserts
 * use TryAdd, so a record whose Id is already present is silently ignored, and deletes use
 * TryRemove, so an unknown Id is skipped.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using NetSerializer;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        /// <summary>
        /// Writes a full snapshot of the database to fileName, replacing any file already at that
        /// path.
        /// </summary>
        public static void SaveDatabaseToFile(string fileName)
        {
            // Any existing file is removed first, so the new file starts empty before the
            // serializer writes to it.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // The using block closes the stream even if serialization throws, but a partly written
            // file can then be left behind.
            using (var stream = File.Open(fileName, FileMode.Create))
            {
                var gameDatabaseSerializer = GetSerializer();
                // Each live dictionary is copied into a new Dictionary, so the serialized object
                // holds the keys present at this moment rather than the shared collections.
                // Constants and User are assigned directly, not copied.
                var gameDatabaseSaveData = new GameDatabaseFile()
                    {
                        Constants = GameDatabaseService.Constants,
                        User = GameDatabaseService.User,

                        ClubDictionary = new Dictionary<string, GameClub>(GameDatabaseService.ClubDictionary),
                        ClubPairDictionary = new Dictionary<string, GameClubPair>(GameDatabaseService.ClubPairDictionary),
                        ClubMatchDictionary = new Dictionary<string, GameClubMatch>(GameDatabaseService.ClubMatchDictionary),
                        ClubStatisticsDictionary = new Dictionary<string, GameClubStatistics>(GameDatabaseService.ClubStatisticsDictionary),
                        ContinentDictionary = new Dictionary<string, GameContinent>(GameDatabaseService.ContinentDictionary),
                        DraftPickDictionary = new Dictionary<string, GameDraftPick>(GameDatabaseService.DraftPickDictionary),
                        LeagueDictionary = new Dictionary<string, GameLeague>(GameDatabaseService.LeagueDictionary),
                        LeaguePairDictionary = new Dictionary<string, GameLeaguePair>(GameDatabaseService.LeaguePairDictionary),
                        NationDictionary = new Dictionary<string, GameNation>(GameDatabaseService.NationDictionary),
                        NationMatchDictionary = new Dictionary<string, GameNationMatch>(GameDatabaseService.NationMatchDictionary),
                        NationStatisticsDictionary = new Dictionary<string, GameNationStatistics>(GameDatabaseService.NationStatisticsDictionary),
                        PlayerDictionary = new Dictionary<string, GamePlayer>(GameDatabaseService.PlayerDictionary),
                        PlayerQualityChangeDictionary = new Dictionary<string, GamePlayerQualityChange>(GameDatabaseService.PlayerQualityChangeDictionary),
                        PlayerStatisticsDictionary = new Dictionary<string, GamePlayerStatistics>(GameDatabaseService.PlayerStatisticsDictionary),
                        PlayerTransferHistoryDictionary = new Dictionary<string, GamePlayerTransferHistory>(GameDatabaseService.PlayerTransferHistoryDictionary),
                        SponsorDictionary = new Dictionary<string, GameSponsor>(GameDatabaseService.SponsorDictionary),
                        UserStatisticsDictionary = new Dictionary<string, GameUserStatistics>(GameDatabaseService.UserStatisticsDictionary),
                        UserMessageDictionary = new Dictionary<string, GameUserMessage>(GameDatabaseService.UserMessageDictionary),
                        UserClubOfferDictionary = new Dictionary<string, GameUserClubOffer>(GameDatabaseService.UserClubOfferDictionary),
                        UserFinancesDiaryDictionary = new Dictionary<string, GameUserFinancesDiary>(GameDatabaseService.UserFinancesDiaryDictionary),
                        UserFinancesHistoryDictionary = new Dictionary<string, GameUserFinancesHistory>(GameDatabaseService.UserFinancesHistoryDictionary),
                        UserPlayerContractNegotiationDictionary = new Dictionary<string, GameUserPlayerContractNegotiation>(GameDatabaseService.UserPlayerContractNegotiationDictionary),
                        UserPlayerBuyNegotiationDictionary = new Dictionary<string, GameUserPlayerBuyNegotiation>(GameDatabaseService.UserPlayerBuyNegotiationDictionary),
                        UserPlayerSellNegotiationDictionary = new Dictionary<string, GameUserPlayerSellNegotiation>(GameDatabaseService.UserPlayerSellNegotiationDictionary),
                        UserPlayerLoanInNegotiationDictionary = new Dictionary<string, GameUserPlayerLoanInNegotiation>(GameDatabaseService.UserPlayerLoanInNegotiationDictionary),
                        UserPlayerLoanOutNegotiationDictionary = new Dictionary<string, GameUserPlayerLoanOutNegotiation>(GameDatabaseService.UserPlayerLoanOutNegotiationDictionary),
                        UserSponsorContractDictionary = new Dictionary<string, GameUserSponsorContract>(GameDatabaseService.UserSponsorContractDictionary),
                        UserSponsorOfferDictionary = new Dictionary<string, GameUserSponsorOffer>(GameDatabaseService.UserSponsorOfferDictionary),
                    };
                // Writes the whole GameDatabaseFile object graph to the stream in a single call.
                gameDatabaseSerializer.Serialize(stream, gameDatabaseSaveData);
            }
        }

        /// <summary>
        /// Keeps only one autosave in the saves folder by deleting the earlier ones before writing
        /// the new save.
        /// </summary>
        public static void AutoSave()
        {
            // Matches any .save file whose name contains "AutoSave", which includes the
            // "(AutoSave) ..." names GetDefaultFileName produces. Directory.GetFiles throws if the
            // saves folder does not exist.
            foreach (var autoSaveFilePath in Directory
                .GetFiles(GameDatabaseService.DEFAULT_SAVES_PATH, "*AutoSave*.save"))
            {
                File.Delete(autoSaveFilePath);
            }

            // The name comes from the current club, game date and version, so it differs from
            // older autosaves whenever the club or date has changed.
            SaveDatabaseToFile(Path.Combine(DEFAULT_SAVES_PATH, GetDefaultFileName(autosave: true)));
        }

        /// <summary>
        /// Replaces all in-memory state by reloading the database from the default file path;
        /// unsaved progress is lost.
        /// </summary>
        public static void Reset()
        {
            LoadDatabaseFromFile(DEFAULT_FILE_PATH);
        }

        /// <summary>
        /// Builds a save file name from the user's club name, the current game date and the game
        /// version. User.Club and Constants must already be loaded.
        /// </summary>
        public static string GetDefaultFileName(bool autosave = false)
        {
            if (autosave)
            {
                // The "(AutoSave) " prefix is what AutoSave's "*AutoSave*.save" search pattern
                // relies on to find and delete older autosaves.
                return $"(AutoSave) {User.Club.CurrentName}" +
                       $" ({Constants.CurrentDate.ToDateString()})" +
                       $" - {GameSettingsService.GameVersion}.save";
            }
            else
            {
                // Gives the same name without the prefix, so manual saves are not picked up by
                // AutoSave's pattern, unless the club name itself contains "AutoSave".
                return $"{User.Club.CurrentName}" +
                       $" ({Constants.CurrentDate.ToDateString()})" +
                       $" - {GameSettingsService.GameVersion}.save";
            }
        }

        /// <summary>
        /// Lists each season year found in the club statistics once, newest first. Sorting before
        /// Distinct works because LINQ's Distinct keeps the first occurrence in source order: years
        /// 3, 1, 3 sort to 3, 3, 1 and reduce to 3, 1.
        /// </summary>
        public static List<GameSeasonWithText> GetSeasonList()
        {
            return ClubStatisticsDictionary.Values.Select(x => x.SeasonYear).OrderByDescending(x => x).Distinct().Select(x => new GameSeasonWithText(x)).ToList();
        }

        // UserStatistics

        public static void InsertUserStatisticsList(List<GameUserStatistics> statisticsList)
        {
            // Adds the records one at a time; any record whose Id is already stored is skipped
            // without error.
            foreach (var statistics in statisticsList)
            {
                InsertUserStatistics(statistics);
            }
        }

        public static void InsertUserStatistics(GameUserStatistics statistics)
        {
            UserStatisticsDictionary.TryAdd(statistics.Id, statistics);
        }

        public static GameUserStatistics GetUserStatistics(int seasonYear)
        {
            // Returns the first record for that season that has a league. First throws
            // InvalidOperationException when no such record exists, so callers must only ask for
            // seasons that were played in a league.
            return UserStatisticsDictionary.Values.First(x => x.ClubStatistics.SeasonYear == seasonYear && x.ClubStatistics.League != null);
        }

        public static List<GameUserStatistics> GetUserStatisticsList()
        {
            // Lists all seasons newest first, including records that have no league.
            return UserStatisticsDictionary.Values.OrderByDescending(x => x.ClubStatistics.SeasonYear).ToList();
        }

        public static List<GameUserStatistics> GetLeagueUserStatisticsList()
        {
            // Same newest-first order as the full list, but drops records whose club statistics
            // have no league.
            return UserStatisticsDictionary.Values.Where(x => x.ClubStatistics.League != null).OrderByDescending(x => x.ClubStatistics.SeasonYear).ToList();
        }

        // UserMessage

        public static void InsertUserMessage(GameUserMessage userMessage)
        {
            // Ignores a message whose Id is already present.
            UserMessageDictionary.TryAdd(userMessage.Id, userMessage);
        }

        /// <summary>
        /// Convenience overload that builds a message dated with the current game date and stores
        /// it.
        /// </summary>
        public static void InsertUserMessage(EGameUserMessageType type, string headerKey, params string[] parameters)
        {
            // A null parameters array is replaced with an empty one, so readers of Parameters
            // never see null.
            InsertUserMessage(new GameUserMessage
                {
                    Type = type,
                    Parameters = parameters ?? new string[0],
                    HeaderKey = headerKey,
                    Date = Constants.CurrentDate
                }
            );
        }

        public static GameUserMessage GetUserMessage(string id)
        {
            // Uses the indexer directly, so an unknown id throws KeyNotFoundException instead of
            // returning null.
            return UserMessageDictionary[id];
        }

        public static List<GameUserMessage> GetUserMessageList()
        {
            // Newest messages first, ordered by their game date.
            return UserMessageDictionary.Values.OrderByDescending(x => x.Date).ToList();
        }

        public static void DeleteUserMessageList(List<GameUserMessage> userMessageList)
        {
            foreach (var userMessage in userMessageList)
            {
                // Ids that are already gone are skipped, so deleting the same list twice has no
                // further effect.
                UserMessageDictionary.TryRemove(userMessage.Id, out _);
            }
        }

        // UserClubOffer

        public static void InsertUserClubOffer(GameUserClubOffer userClubOffer)
        {
            UserClubOfferDictionary.TryAdd(userClubOffer.Id, userClubOffer);
        }

        public static List<GameUserClubOffer> GetUserClubOfferList()
        {
            // Offers from clubs in higher-quality leagues come first; offers within the same
            // league quality are ranked by the club's InLeagueQuality, highest first.
            return UserClubOfferDictionary.Values.OrderByDescending(x => x.Club.League.Quality).ThenByDescending(x => x.Club.InLeagueQuality).ToList();
        }

        public static void DeleteUserClubOfferList(List<GameUserClubOffer> userClubOfferList)
        {
            foreach (var userClubOffer in userClubOfferList)
            {
                // Removes offers by Id; offers not in the dictionary are ignored.
                UserClubOfferDictionary.TryRemove(userClubOffer.Id, out _);
            }
        }

        // UserFinancesDiary
        
        public static void InsertUserFinancesDiary(GameUserFinancesDiary userFinancesDiary)
        {
            // Ignores a diary entry whose Id is already present.
            UserFinancesDiaryDictionary.TryAdd(userFinancesDiary.Id, userFinancesDiary);
        }

        public static List<GameUserFinancesDiary> GetUserFinancesDiaryList(int seasonYear)
        {
            // Returns only the entries for the given season, in the dictionary's enumeration
            // order.
            return UserFinancesDiaryDictionary.Values.Where(x => x.SeasonYear == seasonYear).ToList();
        }

        // UserFinancesHistory
        
        public static void InsertUserFinancesHistory(GameUserFinancesHistory userFinancesHistory)
        {
            UserFinancesHistoryDictionary.TryAdd(userFinancesHistory.Id, userFinancesHistory);
        }

        public static List<GameUserFinancesHistory> GetUserFinancesHistoryList()
        {
            // Returns every season's history with no ordering applied.
            return UserFinancesHistoryDictionary.Values.ToList();
        }

        public static List<GameUserFinancesHistory> GetUserFinancesHistoryList(int seasonYear)
        {
            // Because the filter keeps a single season, the SeasonYear sort has no effect and the
            // result is in Month order.
            return UserFinancesHistoryDictionary.Values.Where(x => x.SeasonYear == seasonYear).OrderBy(x => x.SeasonYear).ThenBy(x => x.Month).ToList();
        }

        // UserSponsorOffer
        
        public static void InsertUserSponsorOffer(GameUserSponsorOffer userSponsorOffer)
        {
            // Ignores an offer whose Id is already present.
            UserSponsorOfferDictionary.TryAdd(userSponsorOffer.Id, userSponsorOffer);
        }

        public static GameUserSponsorOffer GetUserSponsorOffer(string id)
        {
            // An unknown id returns null here, unlike GetUserMessage, which throws.
            if (!UserSponsorOfferDictionary.ContainsKey(id))
            {
                return null;
            }
            return UserSponsorOfferDictionary[id];
        }

        public static List<GameUserSponsorOffer> GetUserSponsorOfferList()
        {
            return UserSponsorOfferDictionary.Values.ToList();
        }

        public static List<GameUserSponsorOffer> GetUserSponsorOfferList(int slot)
        {
            // Offers competing for the same sponsor slot, with no ordering applied.
            return UserSponsorOfferDictionary.Values.Where(x => x.Slot == slot).ToList();
        }

        public static List<GameUserSponsorOffer> GetUserSponsorOfferList(bool isExpired)
        {
            // Pass true for offers whose IsOfferExpired is set, or false for offers that are still
            // open.
            return UserSponsorOfferDictionary.Values.Where(x => x.IsOfferExpired == isExpired).ToList();
        }

        public static void DeleteUserSponsorOfferList(List<GameUserSponsorOffer> userSponsorOfferList)
        {
            foreach (var userSponsorOffer in userSponsorOfferList)
            {
                // Removes offers by Id; offers that are already missing are ignored.
                UserSponsorOfferDictionary.TryRemove(userSponsorOffer.Id, out _);
            }
        }

        // UserSponsorContract

        public static void InsertUserSponsorContract(GameUserSponsorContract userSponsorContract)
        {
            // Ignores a contract whose Id is already present.
            UserSponsorContractDictionary.TryAdd(userSponsorContract.Id, userSponsorContract);
        }

        public static GameUserSponsorContract GetUserSponsorContract(int slot)
        {
            // Returns null when the slot has no contract. If several contracts share a slot, the
            // one returned is whichever the enumeration reaches first.
            return UserSponsorContractDictionary.Values.FirstOrDefault(x => x.Slot == slot);
        }

        public static List<GameUserSponsorContract> GetUserSponsorContractList()
        {
            return UserSponsorContractDictionary.Values.ToList();
        }

        public static List<GameUserSponsorContract> GetUserSponsorContractList(bool isExpired)
        {
            // Filters contracts by their IsExpired flag.
            return UserSponsorContractDictionary.Values.Where(x => x.IsExpired == isExpired).ToList();
        }

        public static void DeleteUserSponsorContractList(List<GameUserSponsorContract> userSponsorContractList)
        {
            foreach (var userSponsorContract in userSponsorContractList)
            {
                UserSponsorContractDictionary.TryRemove(userSponsorContract.Id, out _);
            }
        }

        // UserPlayerContractNegotiation
        
        public static void InsertUserPlayerContractNegotiation(GameUserPlayerContractNegotiation userPlayerContractNegotiation)
        {
            // Ignores a negotiation whose Id is already present.
            UserPlayerContractNegotiationDictionary.TryAdd(userPlayerContractNegotiation.Id, userPlayerContractNegotiation);
        }

        public static GameUserPlayerContractNegotiation GetUserPlayerContractNegotiation(GamePlayer player)
        {
            // Matches on Player.Id rather than object identity and returns null when the player
            // has no negotiation. Each call scans every stored negotiation.
            return UserPlayerContractNegotiationDictionary.Values.Where(x => x.Player.Id == player.Id).FirstOrDefault();
        }

        public static List<GameUserPlayerContractNegotiation> GetUserPlayerContractNegotiationList()
        {
            return UserPlayerContractNegotiationDictionary.Values.ToList();
        }

        public static void RemoveUserPlayerContractNegotiationList(List<GameUserPlayerContractNegotiation> userPlayerContractNegotiationList)
        {
            foreach (var userPlayerContractNegotiation in userPlayerContractNegotiationList)
            {
                // Each removal goes through the single-item method, so both paths remove by Id in
                // the same way.
                RemoveUserPlayerContractNegotiation(userPlayerContractNegotiation);
            }
        }

        public static void RemoveUserPlayerContractNegotiation(GameUserPlayerContractNegotiation userPlayerContractNegotiation)
        {
            // Discards the removed value; an Id that is not present is ignored.
            UserPlayerContractNegotiationDictionary.TryRemove(userPlayerContractNegotiation.Id, out _);
        }

        // UserPlayerBuyNegotiation
        
        public static void InsertUserPlayerBuyNegotiation(GameUserPlayerBuyNegotiation userPlayerBuyNegotiation)
        {
            // Ignores a negotiation whose Id is already present.
            UserPlayerBuyNegotiationDictionary.TryAdd(userPlayerBuyNegotiation.Id, userPlayerBuyNegotiation);
        }

        public static GameUserPlayerBuyNegotiation GetUserPlayerBuyNegotiation(GamePlayer player)
        {
            // Returns the player's first buy negotiation by Player.Id, or null when there is none.
            return UserPlayerBuyNegotiationDictionary.Values.Where(x => x.Player.Id == player.Id).FirstOrDefault();
        }

        public static List<GameUserPlayerBuyNegotiation> GetUserPlayerBuyNegotiationList()
        {
            return UserPlayerBuyNegotiationDictionary.Values.ToList();
        }

        public static void RemoveUserPlayerBuyNegotiationList(List<GameUserPlayerBuyNegotiation> userPlayerBuyNegotiationList)
        {
            foreach (var userPlayerBuyNegotiation in userPlayerBuyNegotiationList)
            {
                // Delegates each item to the single-item removal, one at a time.
                RemoveUserPlayerBuyNegotiation(userPlayerBuyNegotiation);
            }
        }

        public static void RemoveUserPlayerBuyNegotiation(GameUserPlayerBuyNegotiation userPlayerBuyNegotiation)
        {
            // Removes by Id; a negotiation that is not present is ignored.
            UserPlayerBuyNegotiationDictionary.TryRemove(userPlayerBuyNegotiation.Id, out _);
        }

        // UserPlayerSellNegotiation

        public static void InsertUserPlayerSellNegotiation(GameUserPlayerSellNegotiation userPlayerSellNegotiation)
        {
            // Ignores a negotiation whose Id is already present.
            UserPlayerSellNegotiationDictionary.TryAdd(userPlayerSellNegotiation.Id, userPlayerSellNegotiation);
        }

        public static List<GameUserPlayerSellNegotiation> GetUserPlayerSellNegotiationList()
        {
            return UserPlayerSellNegotiationDictionary.Values.ToList();
        }

        public static List<GameUserPlayerSellNegotiation> GetUserPlayerSellNegotiationList(GamePlayer player)
        {
            // A player can have several sell negotiations, one per interested club. They are
            // returned with the highest ClubPatience first.
            return UserPlayerSellNegotiationDictionary.Values.Where(x => x.Player.Id == player.Id).OrderByDescending(x => x.ClubPatience).ToList();
        }
    }
}
