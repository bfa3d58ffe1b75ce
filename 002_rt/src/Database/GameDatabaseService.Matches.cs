/*
 * Reads and inserts player statistics, transfer history, nation matches and club matches held in
 * shared dictionaries keyed by entity id, which are declared elsewhere in this partial class. Each
 * read filters the stored values by comparing ids rather than references, usually sorts by date,
 * and copies the result into a new list, so adding to or removing from a returned list leaves the
 * store unchanged. Inserts differ on duplicate ids: transfer history and nation matches keep the
 * first record and skip the new one silently, while club matches throw. Several reads depend on
 * Constants.CurrentDate and GameSettingsService flags, so their results change as the game date or
 * settings change.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        /// <summary>
        /// With caching on, the per-season list is looked up by the year formatted as a string, and
        /// the indexer throws if no entry exists for that season. The season filter is still
        /// applied to the cached values. Both paths return the highest Order first.
        /// </summary>
        public static List<GamePlayerStatistics> GetPlayerStatisticsList(GameLeague league, GameClub club, int seasonYear)
        {
            if (GameSettingsService.Caching)
            {
                return CacheSeasonYearToPlayerStatisticsList[$"{seasonYear}"]
                    .Where(x => x.League.Id == league.Id)
                    .Where(x => x.Club.Id == club.Id)
                    .Where(x => x.SeasonYear == seasonYear)
                    .OrderByDescending(x => x.Order)
                    .ToList();
            }

            return PlayerStatisticsDictionary.Values
                .Where(x => x.League.Id == league.Id)
                .Where(x => x.Club.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderByDescending(x => x.Order)
                .ToList();
        }

        /// <summary>
        /// Spans every season, with the oldest season first and ascending Order within a season,
        /// which is the opposite direction from the league and club overload above.
        /// </summary>
        public static List<GamePlayerStatistics> GetPlayerStatisticsList(GamePlayer player)
        {
            return PlayerStatisticsDictionary.Values
                .Where(x => x.Player.Id == player.Id)
                .OrderBy(x => x.SeasonYear)
                .ThenBy(x => x.Order)
                .ToList();
        }

        /// <summary>
        /// The boolean from TryAdd is ignored, so a record whose id already exists is dropped and
        /// the stored one is kept.
        /// </summary>
        public static void InsertPlayerTransferHistory(GamePlayerTransferHistory playerTransferHistory)
        {
            PlayerTransferHistoryDictionary.TryAdd(playerTransferHistory.Id, playerTransferHistory);
        }

        /// <summary>
        /// Ties on Date are broken by Ticks, so several transfers on the same day keep their
        /// relative sequence.
        /// </summary>
        public static List<GamePlayerTransferHistory> GetPlayerTransferHistory(GamePlayer player)
        {
            return PlayerTransferHistoryDictionary.Values
                .Where(x => x.Player.Id == player.Id)
                .OrderBy(x => x.Date)
                .ThenBy(x => x.Ticks)
                .ToList();
        }

        /// <summary>
        /// Duplicate ids are skipped without error, unlike InsertClubMatchList, which throws.
        /// </summary>
        public static void InsertNationMatchList(List<GameNationMatch> nationMatchList)
        {
            foreach (var nationMatch in nationMatchList)
            {
                NationMatchDictionary.TryAdd(nationMatch.Id, nationMatch);
            }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown id instead of
        /// returning null.
        /// </summary>
        public static GameNationMatch GetNationMatch(string id)
        {
            return NationMatchDictionary[id];
        }

        public static List<GameNationMatch> GetNationMatchList(int seasonYear)
        {
            return NationMatchDictionary.Values
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameNationMatch> GetNationMatchList(int seasonYear, EGameNationTournament tournament)
        {
            return NationMatchDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameNationMatch> GetNationMatchList(int seasonYear, GameNation nation)
        {
            // A nation matches whether it plays at home or away.
            return NationMatchDictionary.Values
                .Where(x => x.HomeNation.Id == nation.Id || x.AwayNation.Id == nation.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        /// <summary>
        /// Passing false returns the nation's remaining fixtures for the season, still ordered by
        /// date.
        /// </summary>
        public static List<GameNationMatch> GetNationMatchList(int seasonYear, GameNation nation, bool wasPlayed)
        {
            return NationMatchDictionary.Values
                .Where(x => x.HomeNation.Id == nation.Id || x.AwayNation.Id == nation.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .Where(x => x.WasPlayed == wasPlayed)
                .OrderBy(x => x.Date)
                .ToList();
        }

        /// <summary>
        /// Uses exact equality with the current date and applies no ordering, so the order follows
        /// dictionary enumeration.
        /// </summary>
        public static List<GameNationMatch> GetNationMatchListForCurrentDate()
        {
            return NationMatchDictionary.Values
                .Where(x => x.Date == Constants.CurrentDate)
                .ToList();
        }

        /// <summary>
        /// A duplicate id throws. When called from InsertClubMatchList, matches added before the
        /// failing one stay in the dictionary.
        /// </summary>
        public static void InsertClubMatch(GameClubMatch clubMatch)
        {
            if (!ClubMatchDictionary.TryAdd(clubMatch.Id, clubMatch))
            {
                throw new Exception("Cache Problem");
            }
        }

        public static void InsertClubMatchList(List<GameClubMatch> clubMatchList)
        {
            foreach (var clubMatch in clubMatchList)
            {
                InsertClubMatch(clubMatch);
            }
        }

        public static GameClubMatch GetClubMatch(string id)
        {
            return ClubMatchDictionary[id];
        }

        public static List<GameClubMatch> GetClubMatchList(GameLeague league, int seasonYear)
        {
            // The null-conditional operator makes matches with no League compare as null, so they
            // are excluded instead of causing an exception.
            return ClubMatchDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(GameLeague league, EGameClubConference conference, int seasonYear)
        {
            // A match passes if either club is in the conference, so a game between two
            // conferences appears in the results for both.
            return ClubMatchDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.HomeClub.Conference == conference || x.AwayClub.Conference == conference)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(GameLeague league, EGameClubConference conference, EGameClubDivision division, int seasonYear)
        {
            // Conference and division are tested separately, not on the same club. For example, a
            // home club in conference A, division X against an away club in conference B, division
            // Y passes a query for conference A and division Y.
            return ClubMatchDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.HomeClub.Conference == conference || x.AwayClub.Conference == conference)
                .Where(x => x.HomeClub.Division == division || x.AwayClub.Division == division)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(GameLeague league, GameClub club, int seasonYear)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.HomeClub.Id == club.Id || x.AwayClub.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(GameLeague league, GameClub club, int seasonYear, bool wasPlayed)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.League?.Id == league.Id)
                .Where(x => x.HomeClub.Id == club.Id || x.AwayClub.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .Where(x => x.WasPlayed == wasPlayed)
                .OrderBy(x => x.Date)
                .ToList();
        }

        /// <summary>
        /// Filters only on tournament and season. League is not checked.
        /// </summary>
        public static List<GameClubMatch> GetClubMatchList(EGameClubTournament tournament, int seasonYear)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(EGameClubTournament tournament, GameClub club, int seasonYear)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.HomeClub.Id == club.Id || x.AwayClub.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchList(EGameClubTournament tournament, GameClub club, int seasonYear, bool wasPlayed)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.Tournament == tournament)
                .Where(x => x.HomeClub.Id == club.Id || x.AwayClub.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .Where(x => x.WasPlayed == wasPlayed)
                .OrderBy(x => x.Date)
                .ToList();
        }

        /// <summary>
        /// No league or tournament filter is applied, so the club's matches from every competition
        /// are combined in date order.
        /// </summary>
        public static List<GameClubMatch> GetClubMatchList(GameClub club, int seasonYear, bool wasPlayed)
        {
            return ClubMatchDictionary.Values
                .Where(x => x.HomeClub.Id == club.Id || x.AwayClub.Id == club.Id)
                .Where(x => x.SeasonYear == seasonYear)
                .Where(x => x.WasPlayed == wasPlayed)
                .OrderBy(x => x.Date)
                .ToList();
        }

        public static List<GameClubMatch> GetClubMatchListForCurrentDate()
        {
            // In automatic mode every match dated today is returned. Otherwise any match involving
            // the user's club is left out, and GetUserClubMatchForCurrentDate returns that match
            // separately.
            return ClubMatchDictionary.Values
                .Where(x => x.Date == Constants.CurrentDate)
                .Where(x => GameSettingsService.AutomaticMode || (!x.HomeClub.IsUserClub && !x.AwayClub.IsUserClub))
                .ToList();
        }

        public static GameClubMatch GetUserClubMatchForCurrentDate()
        {
            // Returns null when the user's club has no match today. If there are several, the
            // first one in dictionary enumeration order is returned.
            return ClubMatchDictionary.Values
                .Where(x => x.Date == Constants.CurrentDate)
                .Where(x => x.HomeClub.IsUserClub || x.AwayClub.IsUserClub)
                .FirstOrDefault();
        }

        public static bool IsUserClubMatchForCurrentDateInProgress()
        {
            var userClubMatch = GetUserClubMatchForCurrentDate();
            // When there is no match, userClubMatch?.WasPlayed is null, null == false is false,
            // and the method returns false. Otherwise it returns true only for an unplayed match
            // whose Progress has been set.
            return userClubMatch?.WasPlayed == false && userClubMatch?.Progress != null;
        }
    }
}
