/*
 * Answers player and statistics queries over the in-memory PlayerDictionary and
 * PlayerStatisticsDictionary, selecting players mainly by their EGamePlayer Type. When
 * GameSettingsService.Caching is on, some methods read from or write to cache dictionaries: one
 * keyed by club Id holding active players per contract club, one per current club, and one keyed
 * by season year holding statistics bags. The DoCache methods move a player's entry from the old
 * club's bucket to the new one, using the key "" when a club is null. Insert and delete paths
 * throw "Cache Problem" when an Id is already present or absent.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        /// <summary>
        /// Merges the contract-club and current-club lists into one dictionary keyed by player Id,
        /// so a player in both appears once. Both branches end with the same entry, and the
        /// current-club list runs second, so its object wins on a shared Id.
        /// </summary>
        public static List<GamePlayer> GetActiveContractAndCurrentPlayerList(GameClub club, bool includeInjured)
        {
            var merged = new Dictionary<string, GamePlayer>();
            GetActiveContractPlayerList(club, includeInjured).ForEach(x => {
                if (!merged.ContainsKey(x.Id))
                {
                    merged.Add(x.Id, x);
                }
                else
                {
                    merged[x.Id] = x;
                }
            });
            GetActiveCurrentPlayerList(club, includeInjured).ForEach(x => {
                if (!merged.ContainsKey(x.Id))
                {
                    merged.Add(x.Id, x);
                }
                else
                {
                    merged[x.Id] = x;
                }
            });
            return merged.Values.ToList();
        }
        /// <summary>
        /// Keeps only Active players that pass every supplied filter. A null, empty or negative
        /// filter argument turns that check off. Each check runs only if the previous ones passed.
        /// The surviving list is then ordered by the chosen property.
        /// </summary>
        public static List<GamePlayer> GetActivePlayerListFiltered(
            int scoutingPercents,
            string name,
            string surname,
            GameNation nation,
            GameLeague league,
            int? ageFrom,
            int? ageTo,
            int? qualityFrom,
            int? qualityTo,
            EGamePlayerPosition? position,
            int contractYear,
            string draftYear,
            GameClub rightsOwnerClub,
            EGamePlayerOrderingPropertyOption orderingPropertyOption,
            EGamePlayerOrderingWayOption orderingWayOption
        )
        {
            var result = new List<GamePlayer>();
            foreach (var playerDictionaryKey in PlayerDictionary.Values)
            {
                if (playerDictionaryKey.Type == EGamePlayer.Active)
                {
                    var add = true;
                    // Both the search terms and the player's names go through
                    // RemoveDiacritics(true), so the substring match compares normalized forms on
                    // both sides.
                    var tmpName = name?.RemoveDiacritics(true);
                    var tmpSurname = surname?.RemoveDiacritics(true);

                    add = string.IsNullOrEmpty(tmpName) || playerDictionaryKey.Name.RemoveDiacritics(true).Contains(tmpName);
                    if (add)
                    {
                        add = string.IsNullOrEmpty(tmpSurname) || playerDictionaryKey.Surname.RemoveDiacritics(true).Contains(tmpSurname);
                        if (add)
                        {
                            add = nation?.Id != null ? playerDictionaryKey.Nation.Id == nation.Id : true;
                            if (add)
                            {
                                // A league filter also drops players with ContractYears of 0 or
                                // less, even if CurrentClub is set, so free players never match a
                                // league search.
                                add = league?.Id != null ? playerDictionaryKey.ContractYears > 0 && playerDictionaryKey.CurrentClub?.League.Id == league.Id : true;
                                if (add)
                                {
                                    add = ageFrom.HasValue ? playerDictionaryKey.Age >= ageFrom.Value : true;
                                    if (add)
                                    {
                                        add = ageTo.HasValue ? playerDictionaryKey.Age <= ageTo.Value : true;
                                        if (add)
                                        {
                                            // Quality is checked against the scouted range, not
                                            // the true value. The lower bound subtracts an amount
                                            // from Quality, derived from (100 - scoutingPercents)
                                            // and |QualityDownFake|. The upper bound adds one
                                            // derived from |QualityUpFake|. Both bounds go through
                                            // ToRangedNumber(1, 99). A player passes only when the
                                            // lower bound is at least qualityFrom and the upper
                                            // bound is at most qualityTo, so the whole estimated
                                            // band must sit inside the requested range.
                                            add = qualityFrom.HasValue ? qualityFrom <= (playerDictionaryKey.Quality - (100 - scoutingPercents).PercentsToValue(Math.Abs(playerDictionaryKey.QualityDownFake))).ToRangedNumber(1, 99) : true;
                                            if (add)
                                            {
                                                add = qualityTo.HasValue ? qualityTo >= (playerDictionaryKey.Quality + (100 - scoutingPercents).PercentsToValue(Math.Abs(playerDictionaryKey.QualityUpFake))).ToRangedNumber(1, 99) : true;
                                                if (add)
                                                {
                                                    add = position.HasValue ? playerDictionaryKey.Position == position.Value : true;
                                                    if (add)
                                                    {
                                                        // contractYear 0 selects players whose ContractYears
                                                        // is 0 or less. A positive value needs an exact
                                                        // match: 3 matches only ContractYears 3.
                                                        add = contractYear >= 0 ? (contractYear == 0 ? playerDictionaryKey.ContractYears <= 0 : playerDictionaryKey.ContractYears == contractYear) : true;
                                                        if (add)
                                                        {
                                                            // The draft year text is compared with
                                                            // DraftSeasonYear plus one, so "5" matches a player
                                                            // whose DraftSeasonYear is 4. Text that does not
                                                            // parse as an int disables this filter.
                                                            add = !string.IsNullOrEmpty(draftYear) && int.TryParse(draftYear, out int draftYearParsed) ? playerDictionaryKey.DraftSeasonYear == (draftYearParsed - 1) : true;
                                                            if (add)
                                                            {
                                                                add = rightsOwnerClub?.Id != null ? playerDictionaryKey.RightsOwnerClub?.Id == rightsOwnerClub.Id : true;
                                                                if (add)
                                                                {
                                                                    if (add)
                                                                    {
                                                                        result.Add(playerDictionaryKey);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Options other than Quality, Wage, Value and DraftPosition leave the list in the
            // order it was collected.
            if (orderingPropertyOption == EGamePlayerOrderingPropertyOption.Quality)
            {
                result = orderingWayOption == EGamePlayerOrderingWayOption.ASC ? result.OrderBy(x => x.Quality).ToList() : result.OrderByDescending(x => x.Quality).ToList();
            }
            else if (orderingPropertyOption == EGamePlayerOrderingPropertyOption.Wage)
            {
                result = orderingWayOption == EGamePlayerOrderingWayOption.ASC ? result.OrderBy(x => x.ContractWage).ToList() : result.OrderByDescending(x => x.ContractWage).ToList();
            }
            else if (orderingPropertyOption == EGamePlayerOrderingPropertyOption.Value)
            {
                result = orderingWayOption == EGamePlayerOrderingWayOption.ASC ? result.OrderBy(x => x.CurrentValue).ToList() : result.OrderByDescending(x => x.CurrentValue).ToList();
            }
            else if (orderingPropertyOption == EGamePlayerOrderingPropertyOption.DraftPosition)
            {
                // In both directions, players with DraftPosition above 0 come before undrafted
                // ones, and only the drafted group is sorted by position. For positions 3, 0, 1:
                // ASC gives 1, 3, 0 and DESC gives 3, 1, 0.
                result = orderingWayOption == EGamePlayerOrderingWayOption.ASC ? result.OrderByDescending(x => x.DraftPosition > 0).ThenBy(x => x.DraftPosition).ToList() : result.OrderByDescending(x => x.DraftPosition > 0).ThenByDescending(x => x.DraftPosition).ToList();
            }
            return result;
        }
        /// <summary>
        /// Includes Active plus the three passive types, and excludes Retired.
        /// </summary>
        public static List<GamePlayer> GetActiveOrPassivePlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active || x.Type == EGamePlayer.PassiveDraft || x.Type == EGamePlayer.PassiveNation || x.Type == EGamePlayer.PassiveUserClub).ToList();
        }
        public static List<GamePlayer> GetActiveOrPassiveNationPlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active || x.Type == EGamePlayer.PassiveNation).ToList();
        }
        public static List<GamePlayer> GetActiveOrPassiveDraftPlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active || x.Type == EGamePlayer.PassiveDraft).ToList();
        }
        public static List<GamePlayer> GetRetiredPlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Retired).ToList();
        }
        public static List<GamePlayer> GetPassiveDraftPlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.PassiveDraft).ToList();
        }
        public static List<GamePlayer> GetPassiveUserClubPlayerList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.PassiveUserClub).ToList();
        }
        /// <summary>
        /// Same as the overload above, narrowed to a single position.
        /// </summary>
        public static List<GamePlayer> GetPassiveUserClubPlayerList(EGamePlayerPosition position)
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.PassiveUserClub).Where(x => x.Position == position).ToList();
        }
        /// <summary>
        /// Free players are Active with ContractYears of 0 or less, ordered best quality first.
        /// </summary>
        public static List<GamePlayer> GetFreePlayerList()
        {
            if (GameSettingsService.Caching)
            {
                // With caching on, only the "" bucket is scanned, which holds players cached with
                // no contract club. Type and ContractYears are still re-checked on each entry.
                return CacheContractClubToActivePlayerList[""].Values.Where(x => x.Type == EGamePlayer.Active).Where(x => x.ContractYears <= 0).OrderByDescending(x => x.Quality).ToList();
            }
            else
            {
                return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active).Where(x => x.ContractYears <= 0).OrderByDescending(x => x.Quality).ToList();
            }
        }
        /// <summary>
        /// Returns Active or PassiveNation players of the given nation who have NationIsNominated
        /// set, highest Quality first.
        /// </summary>
        public static List<GamePlayer> GetNominatedPlayerList(GameNation nation)
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active || x.Type == EGamePlayer.PassiveNation).Where(x => x.Nation.Id == nation.Id).Where(x => x.NationIsNominated).OrderByDescending(x => x.Quality).ToList();
        }
        /// <summary>
        /// Removes the player only from PlayerDictionary and not from the club cache buckets. An Id
        /// that is not present throws, so deleting the same player twice fails.
        /// </summary>
        public static void DeletePlayer(GamePlayer player)
        {
            if (!PlayerDictionary.TryRemove(player.Id, out GamePlayer tmp))
            {
                throw new Exception("Cache Problem");
            }
        }
        /// <summary>
        /// Stops at the first player whose delete throws. Players removed before that stay removed.
        /// </summary>
        public static void DeletePlayerList(List<GamePlayer> playerList)
        {
            foreach (var player in playerList)
            {
                DeletePlayer(player);
            }
        }        
        /// <summary>
        /// Moves the player out of the fromClub bucket if present, then into the toClub bucket only
        /// if the player is Active. So a player who has become non-Active is simply dropped from
        /// the cache. Indexing a club bucket that was never created throws KeyNotFoundException.
        /// </summary>
        public static void DoCacheContractClubToActivePlayerList(GamePlayer player, GameClub fromClub, GameClub toClub)
        {
            if (GameSettingsService.Caching)
            {
                var fromId = fromClub != null ? fromClub.Id : "";
                var toId = toClub != null ? toClub.Id : "";
                
                if (CacheContractClubToActivePlayerList[fromId].ContainsKey(player.Id))
                {
                    if (!CacheContractClubToActivePlayerList[fromId].TryRemove(player.Id, out GamePlayer tmp))
                    {
                        throw new Exception("Cache Problem");
                    }
                }
                if (player.Type == EGamePlayer.Active)
                {
                    // TryAdd fails when the player is already in the target bucket, for example if
                    // the same move is applied twice, and that raises "Cache Problem".
                    if (!CacheContractClubToActivePlayerList[toId].TryAdd(player.Id, player))
                    {
                        throw new Exception("Cache Problem");
                    }
                }
            }            
            // Runs whether or not caching is on, because the current-club method checks the flag
            // itself. It reuses the same from and to clubs, so a contract move also moves the
            // player's current-club cache entry.
            DoCacheCurrentClubToActivePlayerList(player, fromClub, toClub);

        }
        /// <summary>
        /// Mirrors the contract-club update for the current-club cache. It is also called on its
        /// own when only the current club changes.
        /// </summary>
        public static void DoCacheCurrentClubToActivePlayerList(GamePlayer player, GameClub fromClub, GameClub toClub)
        {
            if (GameSettingsService.Caching)
            {
                var fromId = fromClub != null ? fromClub.Id : "";
                var toId = toClub != null ? toClub.Id : "";
                
                if (CacheCurrentClubToActivePlayerList[fromId].ContainsKey(player.Id))
                {
                    if (!CacheCurrentClubToActivePlayerList[fromId].TryRemove(player.Id, out GamePlayer tmp))
                    {
                        throw new Exception("Cache Problem");
                    }
                }
                if (player.Type == EGamePlayer.Active)
                {
                    if (!CacheCurrentClubToActivePlayerList[toId].TryAdd(player.Id, player))
                    {
                        throw new Exception("Cache Problem");
                    }
                }
            }
        }
        /// <summary>
        /// The TryAdd result is ignored, so a change whose Id already exists is silently dropped
        /// and the first entry stays.
        /// </summary>
        public static void InsertPlayerQualityChange(GamePlayerQualityChange QualityChange)
        {
            PlayerQualityChangeDictionary.TryAdd(QualityChange.Id, QualityChange);
        }
        /// <summary>
        /// Scans every stored change and returns this player's changes, oldest SeasonYear first.
        /// </summary>
        public static List<GamePlayerQualityChange> GetPlayerQualityChangeList(GamePlayer player)
        {
            return PlayerQualityChangeDictionary.Values.Where(x => x.Player.Id == player.Id).OrderBy(x => x.SeasonYear).ToList();
        }
        /// <summary>
        /// The statistic is stored in the main dictionary first, so a duplicate Id throws before
        /// any cache bucket is touched.
        /// </summary>
        public static void InsertPlayerStatistics(GamePlayerStatistics playerStatistics)
        {
            if (!PlayerStatisticsDictionary.TryAdd(playerStatistics.Id, playerStatistics))
            {
                throw new Exception("Cache Problem");
            }
            if (GameSettingsService.Caching)
            {
                // The season bucket is keyed by SeasonYear as a string and created on the first
                // insert for that season. If another thread creates it between ContainsKey and
                // TryAdd, the TryAdd fails and this throws.
                if (!CacheSeasonYearToPlayerStatisticsList.ContainsKey($"{playerStatistics.SeasonYear}") && !CacheSeasonYearToPlayerStatisticsList.TryAdd($"{playerStatistics.SeasonYear}", new ConcurrentBag<GamePlayerStatistics>()))
                {
                    throw new Exception("Cache Problem");
                }
                // A ConcurrentBag accepts duplicates, so de-duplication depends on the TryAdd into
                // PlayerStatisticsDictionary above.
                CacheSeasonYearToPlayerStatisticsList[$"{playerStatistics.SeasonYear}"].Add(playerStatistics);
            }
        }
        /// <summary>
        /// Inserts one by one and stops at the first failure, leaving earlier entries inserted.
        /// </summary>
        public static void InsertPlayerStatisticsList(List<GamePlayerStatistics> playerStatisticsList)
        {
            foreach (var playerStatistics in playerStatisticsList)
            {
                InsertPlayerStatistics(playerStatistics);
            }
        }
        /// <summary>
        /// When several rows match the same player, club and season, the one with the highest Order
        /// is returned. Null is returned when none match.
        /// </summary>
        public static GamePlayerStatistics GetPlayerStatistics(GamePlayer player, GameClub club, int seasonYear)
        {
            if (GameSettingsService.Caching)
            {
                // With caching on, a season with no inserted statistics has no bucket, and the
                // indexer throws KeyNotFoundException instead of returning null.
                return CacheSeasonYearToPlayerStatisticsList[$"{seasonYear}"].Where(x => x.Player.Id == player.Id).Where(x => x.Club.Id == club.Id).Where(x => x.SeasonYear == seasonYear).OrderByDescending(x => x.Order).FirstOrDefault();
            }
            else
            {
                return PlayerStatisticsDictionary.Values.Where(x => x.Player.Id == player.Id).Where(x => x.Club.Id == club.Id).Where(x => x.SeasonYear == seasonYear).OrderByDescending(x => x.Order).FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns every statistics row for the league and season, highest Order first. The caching
        /// branch scans only that season's bag and has the same missing-bucket behavior as above.
        /// </summary>
        public static List<GamePlayerStatistics> GetPlayerStatisticsList(GameLeague league, int seasonYear)
        {
            if (GameSettingsService.Caching)
            {
                return CacheSeasonYearToPlayerStatisticsList[$"{seasonYear}"].Where(x => x.League.Id == league.Id).Where(x => x.SeasonYear == seasonYear).OrderByDescending(x => x.Order).ToList();
            }
            else
            {
                return PlayerStatisticsDictionary.Values.Where(x => x.League.Id == league.Id).Where(x => x.SeasonYear == seasonYear).OrderByDescending(x => x.Order).ToList();
            }
        }
    }
}
