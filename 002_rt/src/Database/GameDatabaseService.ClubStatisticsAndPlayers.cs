/*
 * Provides read and write helpers over the service's shared in-memory stores for club pairs,
 * per-season club statistics and players. Club pair and statistics lookups are LINQ scans over
 * dictionary values, filtered by club id, league, conference, division, tournament, group and
 * season year. Players are added through InsertPlayer, which always fills PlayerDictionary and,
 * when GameSettingsService.Caching is on, also files active players into per-club buckets. The
 * player getters read those buckets when caching is on and otherwise scan every player with the
 * same filters. Caching must therefore keep one value across inserts and reads, or reads hit
 * buckets that were never filled.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        #region CLUB PAIR METHODS

        public static List<GameClubPair> GetClubPairList()
        {
            return ClubPairDictionary
                .Values
                .ToList();
        }

        /// <summary>
        /// A club matches on either side of a pair. With no match the result is default. If a club
        /// appeared in several pairs, the one returned would depend on the dictionary's enumeration
        /// order.
        /// </summary>
        public static GameClubPair GetClubPair(GameClub club)
        {
            return ClubPairDictionary
                .Values.Where(x => x.MajorClub.Id == club.Id || x.MinorClub.Id == club.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Only the MajorClub side is checked, so a club that appears only as MinorClub yields
        /// default here.
        /// </summary>
        public static GameClubPair GetMajorClubPair(GameClub club)
        {
            return ClubPairDictionary
                .Values.Where(x => x.MajorClub.Id == club.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// The mirror of GetMajorClubPair: a club that appears only as MajorClub yields default.
        /// </summary>
        public static GameClubPair GetMinorClubPair(GameClub club)
        {
            return ClubPairDictionary
                .Values.Where(x => x.MinorClub.Id == club.Id)
                .FirstOrDefault();
        }

        #endregion

        #region CLUB STATISTICS METHODS

        public static void InsertClubStatisticsList(List<GameClubStatistics> clubStatisticsList)
        {
            foreach (GameClubStatistics clubStatistics in clubStatisticsList)
            {
                // The TryAdd result is ignored, so a duplicate Id is skipped silently and the
                // first entry is kept. InsertPlayer throws on duplicates instead.
                ClubStatisticsDictionary.TryAdd(clubStatistics.Id, clubStatistics);
            }
        }

        public static GameClubStatistics GetClubStatistics(string id)
        {
            // Null or empty ids return null before reaching the indexer.
            if (string.IsNullOrEmpty(id))
                return null;

            // An id that is not stored is not turned into null here; the indexer's own missing-key
            // behaviour applies.
            return ClubStatisticsDictionary[id];
        }

        public static GameClubStatistics GetClubStatistics(GameLeague league, GameClub club, int seasonYear)
        {
            // The null-conditional makes entries without a League compare as null, so they drop
            // out of every league-based query unless league.Id itself is null.
            return ClubStatisticsDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.Club.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .FirstOrDefault();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(int seasonYear)
        {
            return ClubStatisticsDictionary.Values
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(GameLeague league, int seasonYear)
        {
            return ClubStatisticsDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(GameLeague league, EGameClubConference conference, int seasonYear)
        {
            // Each Where narrows the previous result. For example, a league with two conferences
            // and one season year returns only the rows for the given conference.
            return ClubStatisticsDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.Conference == conference)
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(GameLeague league, EGameClubConference conference, EGameClubDivision division, int seasonYear)
        {
            return ClubStatisticsDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.Conference == conference)
                .Where(x => x.Division == division)
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        public static GameClubStatistics GetClubStatistics(EGameClubTournament tournament, GameClub club, int seasonYear)
        {
            // The match is on tournament, club and season only, with no league check, so league
            // rows and tournament rows for the same club stay apart as long as their Tournament
            // values differ.
            return ClubStatisticsDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.Club.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .FirstOrDefault();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(EGameClubTournament tournament, int seasonYear)
        {
            return ClubStatisticsDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        public static List<GameClubStatistics> GetClubStatisticsList(EGameClubTournament tournament, EGameTournamentGroup tournamentGroup, int seasonYear)
        {
            return ClubStatisticsDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.TournamentGroup == tournamentGroup)
                .Where(x => x.SeasonYear == seasonYear)
                .ToList();
        }

        #endregion

        #region PLAYER METHODS

        public static void InsertPlayer(GamePlayer player)
        {
            // A duplicate player Id throws before any cache is touched. If a later cache add
            // throws, the player stays in PlayerDictionary even though the caches were not fully
            // updated.
            if (!PlayerDictionary.TryAdd(player.Id, player))
            {
                throw new Exception("Cache Problem");
            }

            if (Services.GameSettingsService.Caching)
            {
                //add to special cache for fast lookup
                if (player.Type == EGamePlayer.Active && player.ContractYears > 0)
                {
                    // The inner collection for ContractClub.Id is indexed, not created, so a
                    // bucket must already exist for every contract club before caching inserts
                    // run.
                    if (!CacheContractClubToActivePlayerList[player.ContractClub.Id].TryAdd(player.Id, player))
                    {
                        throw new Exception("Cache Problem");
                    }

                    // This uses CurrentClub, so a player with a different current club is listed
                    // there rather than under the contract club.
                    if (!CacheCurrentClubToActivePlayerList[player.CurrentClub.Id].TryAdd(player.Id, player))
                    {
                        throw new Exception("Cache Problem");
                    }
                }

                if (player.Type == EGamePlayer.Active && player.ContractYears <= 0)
                {
                    // Both caches need an empty-string bucket for out-of-contract active players.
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
        }

        public static void InsertPlayerList(List<GamePlayer> playerList)
        {
            // Inserts run in order and stop at the first exception. Players added before the
            // failure remain stored.
            foreach (GamePlayer player in playerList)
            {
                InsertPlayer(player);
            }
        }

        public static GamePlayer GetPlayer(string id)
        {
            // Unlike GetClubStatistics, there is no null or empty guard here, so every id goes
            // straight to the indexer.
            return PlayerDictionary[id];
        }

        public static List<GamePlayer> GetActivePlayerList()
        {
            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .ToList();
        }

        public static List<GamePlayer> GetActiveContractPlayerList(GameClub club, bool includeInjured)
        {
            // The cached bucket only limits which players are scanned. The filters repeat the
            // insert conditions, so a cached player whose type, club or contract years changed
            // later is left out. Example: with includeInjured false, an injured player gives false
            // || false and is excluded; with true, every player passes that filter.
            if (Services.GameSettingsService.Caching)
            {
                return CacheContractClubToActivePlayerList[club.Id].Values
                    .Where(x => x.Type == EGamePlayer.Active)
                    .Where(x => x.ContractClub.Id == club.Id)
                    .Where(x => x.ContractYears > 0)
                    .Where(x => includeInjured || !x.IsInjured)
                    .ToList();
            }

            // Without caching, every stored player is scanned with the same filters, so the
            // results match the cached path only while each player's club and contract fields
            // still match the bucket they were filed under.
            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .Where(x => x.ContractClub.Id == club.Id)
                .Where(x => x.ContractYears > 0)
                .Where(x => includeInjured || !x.IsInjured)
                .ToList();
        }

        public static List<GamePlayer> GetActiveCurrentPlayerList(GameClub club, bool includeInjured)
        {
            // The ContractYears > 0 filter means players in the empty-string bucket are never
            // returned, even if their CurrentClub matches.
            if (Services.GameSettingsService.Caching)
            {
                return CacheCurrentClubToActivePlayerList[club.Id].Values
                    .Where(x => x.Type == EGamePlayer.Active)
                    .Where(x => x.CurrentClub.Id == club.Id)
                    .Where(x => x.ContractYears > 0)
                    .Where(x => includeInjured || !x.IsInjured)
                    .ToList();
            }

            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .Where(x => x.CurrentClub.Id == club.Id)
                .Where(x => x.ContractYears > 0)
                .Where(x => includeInjured || !x.IsInjured)
                .ToList();
        }

        public static List<GamePlayer> GetActiveCurrentPlayerList(GameClub club, EGamePlayerPosition position, bool includeInjured)
        {
            if (Services.GameSettingsService.Caching)
            {
                // Position is filtered after the club and contract checks. A club with ten active
                // contracted players, of whom three play the given position, returns those three,
                // minus any injured ones when includeInjured is false.
                return CacheCurrentClubToActivePlayerList[club.Id].Values
                    .Where(x => x.Type == EGamePlayer.Active)
                    .Where(x => x.CurrentClub.Id == club.Id)
                    .Where(x => x.ContractYears > 0)
                    .Where(x => x.Position == position)
                    .Where(x => includeInjured || !x.IsInjured)
                    .ToList();
            }

            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .Where(x => x.CurrentClub.Id == club.Id)
                .Where(x => x.ContractYears > 0)
                .Where(x => x.Position == position)
                .Where(x => includeInjured || !x.IsInjured)
                .ToList();
        }

        public static List<GamePlayer> GetActiveCurrentPlayerListInFormation(GameClub club, bool includeInjured)
        {
            if (Services.GameSettingsService.Caching)
            {
                // ClubFormationIndex above zero counts as being in the formation. Players with an
                // index of 0 or below are left out.
                return CacheCurrentClubToActivePlayerList[club.Id].Values
                    .Where(x => x.Type == EGamePlayer.Active)
                    .Where(x => x.CurrentClub.Id == club.Id)
                    .Where(x => x.ContractYears > 0)
                    .Where(x => x.ClubFormationIndex > 0)
                    .Where(x => includeInjured || !x.IsInjured)
                    .ToList();
            }

            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .Where(x => x.CurrentClub.Id == club.Id)
                .Where(x => x.ContractYears > 0)
                .Where(x => x.ClubFormationIndex > 0)
                .Where(x => includeInjured || !x.IsInjured)
                .ToList();
        }

        public static List<GamePlayer> GetActiveCurrentPlayerListInFormation(GameClub club, EGamePlayerPosition position, bool includeInjured)
        {
            if (Services.GameSettingsService.Caching)
            {
                // This combines the position and formation filters, so a player must play the
                // given position and have a ClubFormationIndex above zero to be returned.
                return CacheCurrentClubToActivePlayerList[club.Id].Values
                    .Where(x => x.Type == EGamePlayer.Active)
                    .Where(x => x.CurrentClub.Id == club.Id)
                    .Where(x => x.ContractYears > 0)
                    .Where(x => x.Position == position)
                    .Where(x => x.ClubFormationIndex > 0)
                    .Where(x => includeInjured || !x.IsInjured)
                    .ToList();
            }

            return PlayerDictionary.Values
                .Where(x => x.Type == EGamePlayer.Active)
                .Where(x => x.CurrentClub.Id == club.Id)
                .Where(x => x.ContractYears > 0)
                .Where(x => x.Position == position)
                .Where(x => x.ClubFormationIndex > 0)
                .Where(x => includeInjured || !x.IsInjured)
                .ToList();
        }

        #endregion
    }
}
