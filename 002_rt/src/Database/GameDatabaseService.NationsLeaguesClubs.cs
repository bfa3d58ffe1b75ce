/*
 * Keeps the game's continents, nations, nation statistics, leagues, league pairs, clubs, club
 * pairs and the user's sell, loan-in and loan-out player negotiations in static dictionaries keyed
 * by each entity's Id. These dictionaries are state shared across the whole partial class. Insert
 * methods add entries by id, query methods filter the dictionary values with LINQ and return new
 * lists, and remove methods delete by id. Some lookups are derived from clubs or players rather
 * than from their own dictionary, so they only reflect what has already been inserted there.
 * Because every query returns a fresh list, a result can be passed straight back to a
 * Remove...List method.
 */
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using RT.Shared;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Database
{
    public static partial class GameDatabaseService
    {
        #region User Player Sell Negotiation

        /// <summary>
        /// Returns only negotiations for this player whose ClubPatience is still above zero,
        /// highest patience first; for patience values 3, 0 and 5 the result holds the 5 and then
        /// the 3.
        /// </summary>
        public static List<GameUserPlayerSellNegotiation> GetUserPlayerActiveSellNegotiationList(GamePlayer player)
        {
            return UserPlayerSellNegotiationDictionary.Values
                                                      .Where(x => x.Player.Id == player.Id)
                                                      .Where(x => x.ClubPatience > 0)
                                                      .OrderByDescending(x => x.ClubPatience)
                                                      .ToList();
        }

        /// <summary>
        /// Safe to call with a list from a query here, because that list is a copy and removing
        /// entries does not change it while it is being iterated.
        /// </summary>
        public static void RemoveUserPlayerSellNegotiationList(List<GameUserPlayerSellNegotiation> userPlayerSellNegotiationList)
        {
            foreach (var userPlayerSellNegotiation in userPlayerSellNegotiationList) RemoveUserPlayerSellNegotiation(userPlayerSellNegotiation);
        }

        /// <summary>
        /// Matches on the negotiation's Id only; if the id is not present, nothing happens.
        /// </summary>
        public static void RemoveUserPlayerSellNegotiation(GameUserPlayerSellNegotiation userPlayerSellNegotiation)
        {
            UserPlayerSellNegotiationDictionary.TryRemove(userPlayerSellNegotiation.Id, out _);
        }

        #endregion

        #region User Player Loan In Negotiation

        /// <summary>
        /// If a negotiation with the same Id is already stored, that entry stays and the new object
        /// is dropped without an error.
        /// </summary>
        public static void InsertUserPlayerLoanInNegotiation(GameUserPlayerLoanInNegotiation userPlayerLoanInNegotiation)
        {
            UserPlayerLoanInNegotiationDictionary.TryAdd(userPlayerLoanInNegotiation.Id, userPlayerLoanInNegotiation);
        }

        #nullable enable

        /// <summary>
        /// Returns the first loan-in negotiation found for the player, or null if there is none; if
        /// several exist, which one comes first follows dictionary enumeration order.
        /// </summary>
        public static GameUserPlayerLoanInNegotiation? GetUserPlayerLoanInNegotiation(GamePlayer player)
        {
            return UserPlayerLoanInNegotiationDictionary.Values.Where(x => x.Player.Id == player.Id).FirstOrDefault();
        }

        public static List<GameUserPlayerLoanInNegotiation> GetUserPlayerLoanInNegotiationList()
        {
            return UserPlayerLoanInNegotiationDictionary.Values.ToList();
        }

        #nullable disable

        /// <summary>
        /// Removes each negotiation by its Id, so an entry that is already gone is skipped without
        /// error.
        /// </summary>
        public static void RemoveUserPlayerLoanInNegotiationList(List<GameUserPlayerLoanInNegotiation> userPlayerLoanInNegotiationList)
        {
            foreach (var userPlayerLoanInNegotiation in userPlayerLoanInNegotiationList) RemoveUserPlayerLoanInNegotiation(userPlayerLoanInNegotiation);
        }

        public static void RemoveUserPlayerLoanInNegotiation(GameUserPlayerLoanInNegotiation userPlayerLoanInNegotiation)
        {
            UserPlayerLoanInNegotiationDictionary.TryRemove(userPlayerLoanInNegotiation.Id, out _);
        }

        #endregion

        #region User Player Loan Out Negotiation

        /// <summary>
        /// An Id that is already present keeps its existing negotiation.
        /// </summary>
        public static void InsertUserPlayerLoanOutNegotiation(GameUserPlayerLoanOutNegotiation userPlayerLoanOutNegotiation)
        {
            UserPlayerLoanOutNegotiationDictionary.TryAdd(userPlayerLoanOutNegotiation.Id, userPlayerLoanOutNegotiation);
        }

        public static List<GameUserPlayerLoanOutNegotiation> GetUserPlayerLoanOutNegotiationList()
        {
            return UserPlayerLoanOutNegotiationDictionary.Values.ToList();
        }

        /// <summary>
        /// Unlike GetUserPlayerActiveLoanOutNegotiationList, this keeps negotiations whose
        /// ClubPatience has dropped to zero or below; they simply sort to the end.
        /// </summary>
        public static List<GameUserPlayerLoanOutNegotiation> GetUserPlayerLoanOutNegotiationList(GamePlayer player)
        {
            return UserPlayerLoanOutNegotiationDictionary.Values
                                                         .Where(x => x.Player.Id == player.Id)
                                                         .OrderByDescending(x => x.ClubPatience)
                                                         .ToList();
        }

        /// <summary>
        /// Same filter and order as the sell-negotiation query: only positive ClubPatience, highest
        /// first.
        /// </summary>
        public static List<GameUserPlayerLoanOutNegotiation> GetUserPlayerActiveLoanOutNegotiationList(GamePlayer player)
        {
            return UserPlayerLoanOutNegotiationDictionary.Values
                                                         .Where(x => x.Player.Id == player.Id)
                                                         .Where(x => x.ClubPatience > 0)
                                                         .OrderByDescending(x => x.ClubPatience)
                                                         .ToList();
        }

        /// <summary>
        /// Each item is removed by Id, so the list may come from either loan-out query.
        /// </summary>
        public static void RemoveUserPlayerLoanOutNegotiationList(List<GameUserPlayerLoanOutNegotiation> userPlayerLoanOutNegotiationList)
        {
            foreach (var userPlayerLoanOutNegotiation in userPlayerLoanOutNegotiationList) RemoveUserPlayerLoanOutNegotiation(userPlayerLoanOutNegotiation);
        }

        public static void RemoveUserPlayerLoanOutNegotiation(GameUserPlayerLoanOutNegotiation userPlayerLoanOutNegotiation)
        {
            UserPlayerLoanOutNegotiationDictionary.TryRemove(userPlayerLoanOutNegotiation.Id, out _);
        }

        #endregion

        #region Continent

        /// <summary>
        /// Duplicate ids are ignored, so calling this again with the same data leaves the
        /// first-inserted objects in place.
        /// </summary>
        public static void InsertContinentList(List<GameContinent> continentList)
        {
            foreach (var continent in continentList)
                ContinentDictionary.TryAdd(continent.Id, continent);
        }

        #nullable enable

        /// <summary>
        /// Uses the indexer, so an unknown id throws KeyNotFoundException instead of returning
        /// null.
        /// </summary>
        public static GameContinent GetContinent(string id)
        {
            return ContinentDictionary[id];
        }

        /// <summary>
        /// Built from clubs, not from the continent dictionary, so only continents with at least
        /// one club's league nation appear; DistinctBy keeps the first object seen for each Id.
        /// </summary>
        public static List<GameContinent> GetUniqueContinentList()
        {
            return ClubDictionary.Values.Select(x => x.League.Nation.Continent)
                                        .DistinctBy(x => x.Id)
                                        .ToList();
        }

        #nullable disable

        #endregion

        #region Nation

        /// <summary>
        /// A nation whose Id is already stored is not replaced.
        /// </summary>
        public static void InsertNationList(List<GameNation> nationList)
        {
            foreach (var nation in nationList)
                NationDictionary.TryAdd(nation.Id, nation);
        }

        #nullable enable

        /// <summary>
        /// Like GetContinent, an unknown id throws instead of returning null.
        /// </summary>
        public static GameNation GetNation(string id)
        {
            return NationDictionary[id];
        }

        public static List<GameNation> GetNationList()
        {
            return NationDictionary.Values.ToList();
        }

        /// <summary>
        /// Filters the whole nation dictionary by its EGameNation Type.
        /// </summary>
        public static List<GameNation> GetNationList(EGameNation type)
        {
            return NationDictionary.Values.Where(x => x.Type == type).ToList();
        }

        /// <summary>
        /// Returns the nations assigned to the given world championship tournament, across all
        /// groups.
        /// </summary>
        public static List<GameNation> GetWorldChampionshipNationList(EGameNationTournament tournament)
        {
            return NationDictionary.Values
                                   .Where(x => x.WorldChampionshipTournament == tournament)
                                   .ToList();
        }

        /// <summary>
        /// Narrows the tournament's nations to one group; both conditions must match.
        /// </summary>
        public static List<GameNation> GetWorldChampionshipNationList(EGameNationTournament tournament, EGameTournamentGroup tournamentGroup)
        {
            return NationDictionary.Values
                                   .Where(x => x.WorldChampionshipTournament == tournament)
                                   .Where(x => x.WorldChampionshipTournamentGroup == tournamentGroup)
                                   .ToList();
        }

        /// <summary>
        /// Shortcut for the Standart nation type through GetNationList(EGameNation).
        /// </summary>
        public static List<GameNation> GetStandartNationList()
        {
            return GetNationList(EGameNation.Standart);
        }

        /// <summary>
        /// Only nations whose league holds at least one club are returned, one entry per nation Id.
        /// </summary>
        public static List<GameNation> GetLeagueNationList()
        {
            return ClubDictionary.Values.Select(x => x.League.Nation)
                                        .DistinctBy(x => x.Id)
                                        .ToList();
        }

        /// <summary>
        /// Only players of type Active count, so a nation whose players are all of another type is
        /// left out.
        /// </summary>
        public static List<GameNation> GetPlayerNationList()
        {
            return PlayerDictionary.Values.Where(x => x.Type == EGamePlayer.Active)
                                          .Select(x => x.Nation)
                                          .DistinctBy(x => x.Id)
                                          .ToList();
        }

        /// <summary>
        /// Compares by Continent Id, not by object reference, then removes repeated nations, so
        /// each nation in the continent with a club appears once.
        /// </summary>
        public static List<GameNation> GetUniqueNationList(GameContinent continent)
        {
            return ClubDictionary.Values.Where(x => x.League.Nation.Continent.Id == continent.Id)
                                        .Select(x => x.League.Nation)
                                        .DistinctBy(x => x.Id)
                                        .ToList();
        }

        #nullable disable

        #endregion

        #region Nation Statistics

        /// <summary>
        /// Duplicate statistics ids are ignored, so the first object inserted for an id stays.
        /// </summary>
        public static void InsertNationStatisticsList(List<GameNationStatistics> nationStatisticsList)
        {
            foreach (var nationStatistics in nationStatisticsList)
                NationStatisticsDictionary.TryAdd(nationStatistics.Id, nationStatistics);
        }

        /// <summary>
        /// Returns the statistics for every tournament in the given season.
        /// </summary>
        public static List<GameNationStatistics> GetNationStatisticsList(int seasonYear)
        {
            return NationStatisticsDictionary.Values
                                             .Where(x => x.SeasonYear == seasonYear)
                                             .ToList();
        }

        /// <summary>
        /// Both tournament and season must match; an empty list means nothing was recorded for that
        /// pair.
        /// </summary>
        public static List<GameNationStatistics> GetNationStatisticsList(EGameNationTournament tournament, int seasonYear)
        {
            return NationStatisticsDictionary.Values
                                             .Where(x => x.Tournament == tournament)
                                             .Where(x => x.SeasonYear == seasonYear)
                                             .ToList();
        }

        /// <summary>
        /// Returns null when no entry matches; if several match, the first in dictionary
        /// enumeration order wins.
        /// </summary>
        public static GameNationStatistics GetNationStatistics(EGameNationTournament tournament, GameNation nation, int seasonYear)
        {
            return NationStatisticsDictionary.Values
                                             .Where(x => x.Tournament == tournament)
                                             .Where(x => x.Nation.Id == nation.Id)
                                             .Where(x => x.SeasonYear == seasonYear)
                                             .FirstOrDefault();
        }

        #endregion

        #region League

        /// <summary>
        /// A league whose Id is already stored is not replaced.
        /// </summary>
        public static void InsertLeagueList(List<GameLeague> leagueList)
        {
            foreach (var league in leagueList)
                LeagueDictionary.TryAdd(league.Id, league);
        }

        #nullable enable

        /// <summary>
        /// Unlike the continent and nation getters, this returns null instead of throwing for a
        /// null, empty or unknown id.
        /// </summary>
        public static GameLeague? GetLeague(string id)
        {
            // The ContainsKey check comes first so that the indexer on the next line cannot throw
            // for an unknown key.
            if (string.IsNullOrEmpty(id) || !LeagueDictionary.ContainsKey(id))
                return null;

            return LeagueDictionary[id];
        }

        /// <summary>
        /// Returns the first league with this schedule, or null if no league has it.
        /// </summary>
        public static GameLeague GetLeague(EGameLeagueSchedule schedule)
        {
            return LeagueDictionary.Values.Where(x => x.Schedule == schedule).FirstOrDefault();
        }

        public static List<GameLeague> GetLeagueList()
        {
            return LeagueDictionary.Values.ToList();
        }

        /// <summary>
        /// Matches by nation Id, so a different object for the same nation still finds its leagues.
        /// </summary>
        public static List<GameLeague> GetLeagueList(GameNation nation)
        {
            return LeagueDictionary.Values.Where(x => x.Nation.Id == nation.Id).ToList();
        }

        #nullable disable

        #endregion

        #region League Pair

        /// <summary>
        /// Pairs with an Id that is already stored are skipped.
        /// </summary>
        public static void InsertLeaguePairList(List<GameLeaguePair> leaguePairList)
        {
            foreach (var leaguePair in leaguePairList)
                LeaguePairDictionary.TryAdd(leaguePair.Id, leaguePair);
        }

        public static List<GameLeaguePair> GetLeaguePairList()
        {
            return LeaguePairDictionary.Values.ToList();
        }

        /// <summary>
        /// Looks for the pair in which this league is the major side; returns null if it is never a
        /// major league.
        /// </summary>
        public static GameLeaguePair GetMajorLeaguePair(GameLeague league)
        {
            return LeaguePairDictionary.Values.Where(x => x.MajorLeague.Id == league.Id).FirstOrDefault();
        }

        /// <summary>
        /// Mirror of GetMajorLeaguePair for the minor side.
        /// </summary>
        public static GameLeaguePair GetMinorLeaguePair(GameLeague league)
        {
            return LeaguePairDictionary.Values.Where(x => x.MinorLeague.Id == league.Id).FirstOrDefault();
        }

        #endregion

        #region Club

        /// <summary>
        /// A club whose Id is already present keeps its stored object.
        /// </summary>
        public static void InsertClubList(List<GameClub> clubList)
        {
            foreach (var club in clubList)
                ClubDictionary.TryAdd(club.Id, club);
        }

        #nullable enable

        /// <summary>
        /// Only null or empty ids return null; an unknown non-empty id throws from the indexer.
        /// </summary>
        public static GameClub? GetClub(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;

            return ClubDictionary[id];
        }

        /// <summary>
        /// With the default true, every club is returned; with false, the OR short-circuits to drop
        /// clubs flagged IsUserClub.
        /// </summary>
        public static List<GameClub> GetClubList(bool includeUserClub = true)
        {
            return ClubDictionary.Values
                                 .Where(x => includeUserClub || !x.IsUserClub)
                                 .ToList();
        }

        public static List<GameClub> GetClubList(GameLeague league)
        {
            return ClubDictionary.Values
                                 .Where(x => x.League.Id == league.Id)
                                 .ToList();
        }

        /// <summary>
        /// Reads season statistics rather than the club's current League, so it shows which clubs
        /// played in the league in that season.
        /// </summary>
        public static List<GameClub> GetClubList(GameLeague league, int seasonYear, bool includeUserClub = true)
        {
            // The null-conditional skips statistics that have no league, since null never equals
            // league.Id.
            return ClubStatisticsDictionary.Values
                                           .Where(x => x.League?.Id == league.Id)
                                           .Where(x => x.SeasonYear == seasonYear)
                                           .Where(x => includeUserClub || !x.Club.IsUserClub)
                                           .Select(x => x.Club)
                                           .ToList();
        }

        /// <summary>
        /// Keeps non-user clubs whose CurrentQuality lies in the window judged by InRange; for
        /// Quality 70, minDiff 5 and maxDiff 10 the window runs from 65 to 80.
        /// </summary>
        public static List<GameClub> GetClubListForPlayerTransfer(GamePlayer player, int minDiff, int maxDiff)
        {
            return ClubDictionary.Values
                                 .Where(x => !x.IsUserClub)
                                 .Where(x => x.CurrentQuality.InRange(player.Quality - minDiff, player.Quality + maxDiff))
                                 .ToList();
        }

        /// <summary>
        /// Uses the same quality window as transfers but also requires a link to the player, so
        /// player.ContractClub must be set or this throws NullReferenceException.
        /// </summary>
        public static List<GameClub> GetClubListForPlayerLoan(GamePlayer player, int minDiff, int maxDiff)
        {
            // A club qualifies if it shares the league of the player's contract club or the
            // player's nation; either one is enough.
            return ClubDictionary.Values
                                 .Where(x => !x.IsUserClub && (x.League.Id == player.ContractClub.League.Id || x.Nation.Id == player.Nation.Id))
                                 .Where(x => x.CurrentQuality.InRange(player.Quality - minDiff, player.Quality + maxDiff))
                                 .ToList();
        }

        /// <summary>
        /// Returns clubs whose ChampionsLeagueTournament is ChampionsLeague, across all groups.
        /// </summary>
        public static List<GameClub> GetChampionsLeagueClubList()
        {
            return ClubDictionary.Values
                                 .Where(x => x.ChampionsLeagueTournament == EGameClubTournament.ChampionsLeague)
                                 .ToList();
        }

        /// <summary>
        /// Same club set as the parameterless overload, narrowed to one tournament group.
        /// </summary>
        public static List<GameClub> GetChampionsLeagueClubList(EGameTournamentGroup tournamentGroup)
        {
            return ClubDictionary.Values
                                 .Where(x => x.ChampionsLeagueTournament == EGameClubTournament.ChampionsLeague)
                                 .Where(x => x.ChampionsLeagueTournamentGroup == tournamentGroup)
                                 .ToList();
        }

        #nullable disable

        #endregion

        #region Club Pair

        /// <summary>
        /// Club pairs with an already stored Id are ignored.
        /// </summary>
        public static void InsertClubPairList(List<GameClubPair> clubPairList)
        {
            foreach (var clubPair in clubPairList)
                ClubPairDictionary.TryAdd(clubPair.Id, clubPair);
        }

        #endregion
    }
}
