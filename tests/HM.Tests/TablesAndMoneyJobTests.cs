/*
 * Starts a game through NewGame, moves the calendar forward, then reads tables, match lists, diary
 * entries and club fields back from GameDatabaseService and checks them against values it
 * recomputes itself. League, Champions League and World Championship tests rebuild each row's
 * games and points from the played matches with Points and compare them with the stored statistics
 * and their order. The money tests book purchases, sponsor contracts and ticket sales and check
 * that each appears once in the finances diary and that the diary sums to the user's money. Every
 * test begins with NewGame.Start because they all share the static Constants and User held by
 * GameDatabaseService. Afford tops up the user's money before each purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using Xunit;

namespace HM.Tests
{
    // Jobs 25-27 (league, club and nation tournament tables) and 29-34 (finances, sponsors, facilities, tickets):
    // the engine calls their screen models make, on a game started as the app starts it.
    public class TablesAndMoneyJobTests
    {
        /// <summary>
        /// Both are expression-bodied and read GameDatabaseService again on every access, so after
        /// a day is advanced they return that moment's date and user, not values captured at start.
        /// </summary>
        private static GameConstants Constants => GameDatabaseService.Constants;
        private static GameUser User => GameDatabaseService.User;

        /// <summary>
        /// Plays part of the user's league, then checks each table row against the matches behind
        /// it and checks that the fixtures page opens on the right round.
        /// </summary>
        [Fact]
        public void Job25_LeagueTableOrdersClubsByThePointsTheirMatchesGaveAndFixturesPageTheRounds()
        {
            NewGame.Start();
            var league = User.Club.League;
            var season = Constants.CurrentSeasonYear;
            // The league's distinct match dates, sorted, are its rounds; rounds[4] is the fifth
            // round's date, so running one day past it leaves several rounds played before the
            // table is read.
            var rounds = GameDatabaseService.GetClubMatchList(league, season).Select(x => x.Date).Distinct().OrderBy(x => x).ToList();

            NewGame.RunUntil(rounds[4].AddDays(1), automatic: true);

            // LeagueScreenModel.RefreshModel: the user's league, this season, no conference or division
            var table = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(league, season), false, false, false, false, false);
            var matchList = GameDatabaseService.GetClubMatchList(league, season);

            // OrderStatistics may reorder rows but must keep one per club, so the row count equals
            // the league's club count.
            Assert.Equal(GameDatabaseService.GetClubList(league).Count, table.Count);
            var played = matchList.Where(x => x.WasPlayed).ToList();
            Assert.NotEmpty(played);
            foreach (var row in table)
            {
                // A club's played games are those where it is home or away; GP must equal their
                // count and TP the sum of Points from its side, e.g. a 3-1 home win (3) plus an
                // overtime away loss (1) gives GP 2, TP 4.
                var clubMatches = played.Where(x => x.HomeClub.Id == row.Club.Id || x.AwayClub.Id == row.Club.Id).ToList();
                Assert.Equal(clubMatches.Count, row.GP);
                Assert.Equal(clubMatches.Sum(x => Points(x.Result, x.HomeClub.Id == row.Club.Id)), row.TP);
            }
            // Only the points order is checked: TP must not rise down the table, and ties are left
            // to whatever other criteria OrderStatistics applies.
            Assert.Equal(table.Select(x => x.TP).OrderByDescending(x => x), table.Select(x => x.TP));

            // the conference and division views of every league the screen lists split its table
            foreach (var each in GameDatabaseService.GetLeagueList())
            {
                var count = GameDatabaseService.GetClubStatisticsList(each, season).Count;
                // For every league, the clubs marked for playoff, playout and relegation together
                // number at least 2 and at most the rows of its table.
                Assert.InRange(GameLeagueService.GetPlayoffClubsCount(each) + GameLeagueService.GetPlayoutClubsCount(each) + GameLeagueService.GetRelegationClubsCount(each), 2, count);
                if (each.Type == EGameLeague.Conferences || each.Type == EGameLeague.Divisions)
                {
                    // Conference A and B lists split a conference or division league's table with
                    // no club missing or counted twice.
                    Assert.Equal(count, GameDatabaseService.GetClubStatisticsList(each, EGameClubConference.A, season).Count + GameDatabaseService.GetClubStatisticsList(each, EGameClubConference.B, season).Count);
                }
                if (each.Type == EGameLeague.Divisions)
                {
                    // The four conference and division pairs split the table the same way for
                    // division leagues.
                    Assert.Equal(count, new[] { (EGameClubConference.A, EGameClubDivision.A1), (EGameClubConference.A, EGameClubDivision.A2), (EGameClubConference.B, EGameClubDivision.B1), (EGameClubConference.B, EGameClubDivision.B2) }
                        .Sum(x => GameDatabaseService.GetClubStatisticsList(each, x.Item1, x.Item2, season).Count));
                }
            }

            // LeagueScreen_FixturesControlModel: the page opens on the first round not before today; Prior goes back a round
            var roundDateList = matchList.Select(x => x.Date).OrderBy(x => x).Distinct().ToList();
            // Copies the fixtures page's search: step forward while a round lies before today,
            // stopping at the last round so the index stays in range when every round is past.
            var roundDateIndex = 0;
            while (roundDateList[roundDateIndex] < Constants.CurrentDate && roundDateIndex < roundDateList.Count - 1)
            {
                roundDateIndex++;
            }
            // With the dates sorted, the index equals the number of rounds before today, provided
            // some round is still today or later.
            Assert.Equal(roundDateList.Count(x => x < Constants.CurrentDate), roundDateIndex);
            // The round the page opens on has no match played yet, and the round before it (index
            // at least 1 after five rounds) has a result for each of its matches.
            Assert.All(matchList.Where(x => x.Date == roundDateList[roundDateIndex]), x => Assert.False(x.WasPlayed));
            Assert.All(matchList.Where(x => x.Date == roundDateList[roundDateIndex - 1]), x => Assert.NotNull(x.Result));
        }

        /// <summary>
        /// Runs a whole season and checks that the playouts of each league pair mark the right
        /// clubs, table their own games and move the winners and losers into the right league on 1
        /// July.
        /// </summary>
        [Fact]
        public void Job25_PlayoutsAfterTheSeasonMoveTheClubsTheirResultsSendUpAndDown()
        {
            NewGame.Start();
            var season = Constants.CurrentSeasonYear;
            // Sorting by the Relegation value gives the series pair (P11_W4) first and the table
            // pair (P22_T) second, which the counts 1 and 2 in the next assertion rely on.
            var pairs = GameDatabaseService.GetLeaguePairList().OrderBy(x => x.Relegation).ToList();
            Assert.Equal(new[] { EGameLeagueRelegation.P11_W4, EGameLeagueRelegation.P22_T }, pairs.Select(x => x.Relegation));

            // LeagueScreenModel: the major league's table ends in a playout zone (no direct relegation), the minor's in none
            Assert.Equal(new[] { 1, 2 }, pairs.Select(x => GameLeagueService.GetPlayoutClubsCount(x.MajorLeague)));
            // Neither major league relegates anyone directly, and neither minor league has a
            // playout zone of its own.
            Assert.All(pairs, x => Assert.Equal(0, GameLeagueService.GetRelegationClubsCount(x.MajorLeague) + GameLeagueService.GetPlayoutClubsCount(x.MinorLeague)));
            // League sizes are taken before the season so that the end of the test can show
            // promotion and relegation swapped clubs one for one.
            var sizes = pairs.Select(x => (GameDatabaseService.GetClubList(x.MajorLeague).Count, GameDatabaseService.GetClubList(x.MinorLeague).Count)).ToList();

            // 30 June of the next year falls after the playouts and before the clubs move on 1
            // July.
            NewGame.RunUntil(new DateTime(season + 1, 6, 30), automatic: true);

            var expected = new List<(GameClub Club, GameLeague League)>();
            foreach (var pair in pairs)
            {
                // CheckAndScheduleLeaguePlayout marked (PO) the major league's last clubs and the minor league's finalists
                var count = GameLeagueService.GetPlayoutClubsCount(pair.MajorLeague);
                // The last `count` rows of the ordered major table must be the ones with PO set:
                // the last club for the series pair, the last two for the table pair.
                var major = GameDatabaseService.GetClubStatisticsList(pair.MajorLeague, season).OrderStatistics();
                var minor = GameDatabaseService.GetClubStatisticsList(pair.MinorLeague, season);
                Assert.Equal(major.TakeLast(count).Select(x => x.Club.Id), major.Where(x => x.PO == 1).Select(x => x.Club.Id));
                // The minor league sends its winner, plus the runner-up when two places are at
                // stake; ids are sorted on both sides so order does not matter.
                Assert.Equal(minor.Where(x => x.IsWinner || count == 2 && x.IsRunnerUp).Select(x => x.Club.Id).OrderBy(x => x), minor.Where(x => x.PO == 1).Select(x => x.Club.Id).OrderBy(x => x));

                // its matches (the major league's) all played from PlayoutStart on, and counted in the playout columns
                var playout = major.Concat(minor).Where(x => x.PO == 1).ToList();
                // Playout games are stored under the major league, whichever league a playing club
                // comes from.
                var matches = GameDatabaseService.GetClubMatchList(pair.MajorLeague, season).Where(x => x.Type == EGameClubMatch.Playout).ToList();
                Assert.NotEmpty(matches);
                // The message shows the offending date when a game is unplayed or comes before the
                // pair's PlayoutStart.
                Assert.All(matches, x => Assert.True(x.WasPlayed && x.Date >= GameLeagueService.GetPlayoutStart(pair), $"{x.Date:d}"));
                foreach (var row in playout)
                {
                    // As in the regular table, each playout row's PO_GP and PO_TP are rebuilt from
                    // that club's playout games alone.
                    var clubMatches = matches.Where(x => x.HomeClub.Id == row.Club.Id || x.AwayClub.Id == row.Club.Id).ToList();
                    Assert.Equal(clubMatches.Count, row.PO_GP);
                    Assert.Equal(clubMatches.Sum(x => Points(x.Result, x.HomeClub.Id == row.Club.Id)), row.PO_TP);
                }

                // LeagueScreen_PlayoutControlModel: the series ends at the fourth win; LeagueScreen_PlayoutTableControlModel:
                // each plays the three others twice. The first `count` play in the major league next season, the rest in the minor.
                if (pair.Relegation == EGameLeagueRelegation.P11_W4)
                {
                    // In the series exactly one club reached four wins and none went past;
                    // ordering by PO_TW puts that club first.
                    Assert.Equal(new[] { 4 }, playout.Select(x => x.PO_TW).Where(x => x >= 4));
                    playout = playout.OrderByDescending(x => x.PO_TW).ToList();
                }
                else
                {
                    // Four clubs each meeting three others twice play 6 games each; the playout
                    // ordering of OrderStatistics then ranks them.
                    Assert.All(playout, x => Assert.Equal(6, x.PO_GP));
                    playout = playout.OrderStatistics(playout: true);
                }
                // The first `count` clubs of the ordered playout are expected in the major league,
                // the rest in the minor, e.g. in the table pair the top two of four go up or stay
                // up.
                expected.AddRange(playout.Select((x, i) => (x.Club, i < count ? pair.MajorLeague : pair.MinorLeague)));
            }

            // 1 July: RelegateAndPromoteClubsForAll, then the new season's tables hold the clubs where they went
            NewGame.RunUntil(new DateTime(season + 1, 7, 1), automatic: true);
            // After 1 July each club's League points where the playout sent it, and the new
            // season's statistics list it there.
            Assert.All(expected, x => Assert.Equal(x.League.Id, x.Club.League.Id));
            Assert.All(expected, x => Assert.Contains(GameDatabaseService.GetClubStatisticsList(x.League, season + 1), s => s.Club.Id == x.Club.Id));
            // Every league ends the move with as many clubs as it had before the season.
            Assert.Equal(sizes, pairs.Select(x => (GameDatabaseService.GetClubList(x.MajorLeague).Count, GameDatabaseService.GetClubList(x.MinorLeague).Count)));
        }

        /// <summary>
        /// Plays the Champions League group stage and checks each group table against its games and
        /// that the top two of every group are drawn into the round of 16.
        /// </summary>
        [Fact]
        public void Job26_ChampionsLeagueGroupsOfFourPlayTheirMatchesAndTheirTablesSendTheTopTwoOn()
        {
            NewGame.Start();
            var season = Constants.CurrentSeasonYear;
            var tournament = EGameClubTournament.ChampionsLeague;
            var start = GameClubTournamentService.GetClubTournamentStartDate(tournament);

            // ClubTournamentScreenModel before the tournament: groups A-H of four, 12 matches each
            var statisticsList = GameDatabaseService.GetClubStatisticsList(tournament, season);
            // Every group value other than NotSet is a group, eight in all, each holding four
            // clubs before a game is played.
            var groups = Enum.GetValues<EGameTournamentGroup>().Where(x => x != EGameTournamentGroup.NotSet).ToList();
            Assert.Equal(8, groups.Count);
            Assert.All(groups, g => Assert.Equal(4, statisticsList.Count(x => x.TournamentGroup == g)));
            // Eight groups of four, each pairing played home and away, give 8 × 12 = 96 main-stage
            // games.
            Assert.Equal(96, GameDatabaseService.GetClubMatchList(tournament, season).Count(x => x.Type == EGameClubMatch.MainStage));

            // the group stage ends at start + 35; the day after, the round of 16 is drawn
            NewGame.RunUntil(start.AddDays(36), automatic: true);

            // Read again after the run, because the earlier lists were taken before any game had a
            // result.
            statisticsList = GameDatabaseService.GetClubStatisticsList(tournament, season);
            var matchList = GameDatabaseService.GetClubMatchList(tournament, season);
            var mainStage = matchList.Where(x => x.Type == EGameClubMatch.MainStage).ToList();
            Assert.All(mainStage, x => Assert.NotNull(x.Result));
            foreach (var group in groups)
            {
                // ClubTournamentScreen_TableControlModel for the group
                var table = GameClubStatisticsService.OrderStatistics(statisticsList.Where(x => x.Tournament == tournament && x.TournamentGroup == group), false, false, false, false, false);
                Assert.Equal(4, table.Count);
                foreach (var row in table)
                {
                    var clubMatches = mainStage.Where(x => x.HomeClub.Id == row.Club.Id || x.AwayClub.Id == row.Club.Id).ToList();
                    // Three opponents met home and away give 6 games per club.
                    Assert.Equal(6, row.GP);
                    Assert.Equal(clubMatches.Sum(x => Points(x.Result, x.HomeClub.Id == row.Club.Id)), row.TP);
                    // Each opponent's ChampionsLeagueTournamentGroup matches the group being
                    // checked, so groups never play across.
                    Assert.All(clubMatches, x => Assert.Equal(group, (x.HomeClub.Id == row.Club.Id ? x.AwayClub : x.HomeClub).ChampionsLeagueTournamentGroup));
                }
                Assert.Equal(table.Select(x => x.TP).OrderByDescending(x => x), table.Select(x => x.TP));
                // Only the first two rows carry a round-of-16 place (P16 not zero).
                Assert.Equal(new[] { true, true, false, false }, table.Select(x => x.P16 != 0));
            }
            var roundOf16 = matchList.Where(x => x.Type == EGameClubMatch.Playoff).ToList();
            Assert.Equal(8, roundOf16.Count);
            // Eight pairings of 16 distinct clubs mean the two qualifiers from each of the eight
            // groups appear once each.
            Assert.Equal(16, roundOf16.SelectMany(x => new[] { x.HomeClub.Id, x.AwayClub.Id }).Distinct().Count());
        }

        /// <summary>
        /// Plays the World Championship group stage and the two divisions and checks every table
        /// against its round-robin games.
        /// </summary>
        [Fact]
        public void Job27_WorldChampionshipGroupsAndDivisionsTableTheirPlayedMatches()
        {
            NewGame.Start();
            var season = Constants.CurrentSeasonYear;
            var start = GameNationTournamentService.GetNationTournamentStartDate(EGameNationTournament.WorldChampionship_Group_AB);

            // the group stage ends at start + 11; at start + 13 the quarter-finals are drawn
            NewGame.RunUntil(start.AddDays(13), automatic: true);

            // NationTournamentScreenModel.RefreshModel for each tournament of its list
            var tables = new List<(EGameNationTournament Tournament, EGameTournamentGroup Group, int Nations)>
            {
                (EGameNationTournament.WorldChampionship_Group_AB, EGameTournamentGroup.A, 8),
                (EGameNationTournament.WorldChampionship_Group_AB, EGameTournamentGroup.B, 8),
                (EGameNationTournament.WorldChampionship_Division_1A, EGameTournamentGroup.NotSet, 6),
                (EGameNationTournament.WorldChampionship_Division_1B, EGameTournamentGroup.NotSet, 6),
            };
            // Each entry names a tournament, a group (NotSet for a division, which has one table)
            // and how many nations it holds.
            foreach (var (tournament, group, nations) in tables)
            {
                var statisticsList = GameDatabaseService.GetNationStatisticsList(tournament, season);
                var mainStage = GameDatabaseService.GetNationMatchList(season, tournament).Where(x => x.Type == EGameNationMatch.MainStage).ToList();
                Assert.All(mainStage, x => Assert.NotNull(x.Result));

                // NationTournamentScreen_TableControlModel
                var table = statisticsList.Where(x => x.Tournament == tournament && x.TournamentGroup == group).OrderStatistics(false, false, false).ToList();
                Assert.Equal(nations, table.Count);
                foreach (var row in table)
                {
                    var nationMatches = mainStage.Where(x => x.HomeNation.Id == row.Nation.Id || x.AwayNation.Id == row.Nation.Id).ToList();
                    // A single round robin gives each nation one game with every other, e.g. 7
                    // games in an 8-nation group.
                    Assert.Equal(nations - 1, nationMatches.Count);
                    Assert.Equal(nationMatches.Count, row.GP);
                    Assert.Equal(nationMatches.Sum(x => Points(x.Result, x.HomeNation.Id == row.Nation.Id)), row.TP);
                }
                Assert.Equal(table.Select(x => x.TP).OrderByDescending(x => x), table.Select(x => x.TP));

                if (tournament == EGameNationTournament.WorldChampionship_Group_AB)
                {
                    // the best four of each group go to the quarter-finals
                    Assert.Equal(new[] { true, true, true, true, false, false, false, false }, table.Select(x => x.P8 != 0));
                }
                else
                {
                    // In a division the first three rows carry the first, second and third place
                    // flags.
                    Assert.True(table[0].IsFirst && table[1].IsSecond && table[2].IsThird);
                }
            }
            var quarterFinals = GameDatabaseService.GetNationMatchList(season, EGameNationTournament.WorldChampionship_Group_AB).Where(x => x.Type == EGameNationMatch.Playoff).ToList();
            // Four qualifiers from each of the two groups make four quarter-final games.
            Assert.Equal(4, quarterFinals.Count);
        }

        /// <summary>
        /// Runs to the first payday and checks that the wages are booked once and that the finances
        /// table and its graph agree with the user's money.
        /// </summary>
        [Fact]
        public void Job29_AfterAPaydayTheWagesAreBookedAndTheFinancesTableSumsToTheUsersMoney()
        {
            NewGame.Start();
            var season = Constants.CurrentSeasonYear;

            // the first payday: the first of August
            NewGame.RunUntil(new DateTime(season, 8, 1));

            // FinancesScreenModel: the wages header
            var wages = User.Club.CurrentMonthWages;
            Assert.True(wages > 0);

            // FinancesScreen_TableControlModel and its rows
            var month = Constants.CurrentDate.Month;
            var diary = GameDatabaseService.GetUserFinancesDiaryList(Constants.CurrentSeasonYear).ToList();
            // Sums the rounded diary amounts of one type, over the season or, when monthly, only
            // over the current month.
            int Row(EGameFinancesDiary type, bool monthly) => diary.Where(x => x.Type == type && (!monthly || x.Month == month)).Sum(x => x.Money.ToRoundedNumber());
            var rows = new[]
            {
                EGameFinancesDiary.Sponsors, EGameFinancesDiary.Tickets, EGameFinancesDiary.TransfersPlus, EGameFinancesDiary.Prize,
                EGameFinancesDiary.Wages, EGameFinancesDiary.Upgrades, EGameFinancesDiary.TransfersMinus
            };
            // The diary books wages as a negative amount, so this month's wage row is minus the
            // wages shown in the header.
            Assert.Equal(-wages, Row(EGameFinancesDiary.Wages, true));
            // The user's money equals the season's diary summed over all seven rows, so it holds
            // nothing the diary lacks.
            Assert.Equal(User.Finances, rows.Sum(x => Row(x, false)));

            // FinancesScreen_GraphControlModel: July closed with the money the user had before the payday
            var history = Assert.Single(GameDatabaseService.GetUserFinancesHistoryList(season));
            // Only July has closed, so the history has a single entry, for month 7.
            Assert.Equal(7, history.Month);
            Assert.Equal(diary.Where(x => x.Month == 7).Sum(x => x.Money.ToRoundedNumber()), history.Money);
            // July's closing balance plus this month's rows gives the current money.
            Assert.Equal(User.Finances, history.Money + rows.Sum(x => Row(x, true)));
        }

        /// <summary>
        /// Waits for a sponsor offer, accepts the one the screen lists first and checks the
        /// contract it makes and the payment on the next payday.
        /// </summary>
        [Fact]
        public void Job30_AnAcceptedSponsorOfferBecomesAContractThatPaysOnTheNextPayday()
        {
            NewGame.Start();

            // days go by until a sponsor makes an offer
            for (var day = 0; day < 120 && GameDatabaseService.GetUserSponsorOfferList(false).Count == 0; day++)
            {
                NewGame.NextDay();
            }

            // FinancesScreen_OffersControlModel: the offers by slot, the best first; the item's AcceptButtonClickAction
            var offer = GameDatabaseService.GetUserSponsorOfferList(false).OrderBy(x => x.Slot).ThenByDescending(x => x.TotalMoney).First();
            GameSponsorService.AcceptUserSponsorOffer(offer.Id);

            var contract = GameDatabaseService.GetUserSponsorContract(offer.Slot);
            Assert.NotNull(contract);
            Assert.Equal(offer.Sponsor.Id, contract.Sponsor.Id);
            Assert.Equal(offer.Money, contract.Money);
            // The contract runs offer.Months from the day of acceptance.
            Assert.Equal(Constants.CurrentDate.AddMonths(offer.Months), contract.ExpirationDate);
            // Accepting clears the remaining offers for that slot, and this month's sponsor income
            // becomes the contract's monthly money.
            Assert.Empty(GameDatabaseService.GetUserSponsorOfferList(offer.Slot));
            Assert.Equal(offer.Money, GameFinancesService.GetCurrentMonthClubSponsorsIncome(User.Club));

            // the next payday: the first of a month other than July
            do
            {
                // Steps day by day to the first of a month, skipping 1 July, which this game does
                // not treat as a payday.
                NewGame.NextDay();
            } while (!Constants.IsMonthFirstDay || Constants.CurrentDate.Month == 7);

            var sponsors = GameDatabaseService.GetUserFinancesDiaryList(Constants.CurrentSeasonYear)
                .Where(x => x.Type == EGameFinancesDiary.Sponsors && x.Month == Constants.CurrentDate.Month).ToList();
            // Exactly one sponsor entry is booked this month, for the contract's money.
            Assert.Equal(new[] { offer.Money }, sponsors.Select(x => x.Money));
        }

        [Fact]
        public void Job31_ABuiltFacilityStandsAfterItsDateItsUpgradeRaisesItsLevelAndRemovalTakesItAway()
        {
            NewGame.Start();
            var club = User.Club;
            // Slot 1 is the slot used for the build, the upgrade and the removal.
            const int slot = 1;

            // FacilitiesScreen_BuildFacilityControl_ItemControlModel.BuildButtonClickAction for slot 1 (always unlocked)
            var price = GameFacilityService.GetFacilityUpgradePrice(club, EGameFacility.Commercial, 1);
            // Money is topped up first and read afterwards, so the deduction checked next is the
            // price alone.
            Afford(price);
            var money = User.Finances;
            GameFacilityService.ScheduleFacilityUpgrade(User.Club, EGameFacility.Commercial, slot, 1);

            // The price is charged when the work is scheduled, not on completion.
            Assert.Equal(money - price.ToRoundedNumber(), User.Finances);
            var upgrade = Assert.Single(club.FacilitiesUpgrade, x => x.Slot == slot);
            // The work is pending until today plus the level's duration; until then the slot holds
            // no facility.
            Assert.Equal(Constants.CurrentDate.AddDays(GameFacilityService.GetFacilityUpgradeDurationInDays(EGameFacility.Commercial, 1)), upgrade.Date);
            Assert.DoesNotContain(club.Facilities, x => x.Slot == slot);

            NewGame.RunUntil(upgrade.Date);
            var facility = Assert.Single(club.Facilities, x => x.Slot == slot);
            Assert.Equal((EGameFacility.Commercial, 1), (facility.Type, facility.Level));
            // On the date the pending entry becomes a level 1 commercial facility and the pending
            // list empties.
            Assert.Empty(club.FacilitiesUpgrade);

            // FacilitiesScreen_UpgradeFacilityControl_ItemControlModel.UpgradeButtonClickAction for level 2
            price = GameFacilityService.GetFacilityUpgradePrice(club, EGameFacility.Commercial, 2);
            Afford(price);
            money = User.Finances;
            GameFacilityService.ScheduleFacilityUpgrade(User.Club, EGameFacility.Commercial, slot, 2);

            Assert.Equal(money - price.ToRoundedNumber(), User.Finances);
            upgrade = Assert.Single(club.FacilitiesUpgrade, x => x.Slot == slot);
            NewGame.RunUntil(upgrade.Date);
            facility = Assert.Single(club.Facilities, x => x.Slot == slot);
            // The upgrade keeps the facility's type and slot and raises it to level 2 on its own
            // completion date.
            Assert.Equal((EGameFacility.Commercial, 2), (facility.Type, facility.Level));

            // FacilitiesScreen_StadiumControl_ItemControlModel.RemoveButtonClickControl
            GameFacilityService.RemoveFacility(User.Club, slot);
            // Removal acts at once, with no pending date.
            Assert.DoesNotContain(club.Facilities, x => x.Slot == slot);
        }

        [Fact]
        public void Job32_TheBackgroundLevelRisesOnItsUpgradeDate()
        {
            // The selector passed to Start picks the user's club, here the first club with
            // background level 1, so one level up is 2.
            NewGame.Start(() => GameDatabaseService.GetClubList(true).First(x => x.BackgroundLevel == 1));
            var club = User.Club;

            // FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControlModel.UpgradeButtonClickAction: the item one level up
            var level = club.BackgroundLevel + 1;
            var price = GameFacilityService.GetBackgroundLevelUpgradePrice(club, level);
            Afford(price);
            var money = User.Finances;
            GameFacilityService.ScheduleBackgroundLevelUpgrade(User.Club, level);

            Assert.Equal(money - price.ToRoundedNumber(), User.Finances);
            // The date is kept on the club and the level stays unchanged until it arrives.
            Assert.Equal(Constants.CurrentDate.AddDays(GameFacilityService.GetBackgroundLevelUpgradeDurationInDays(level)), club.BackgroundUpgradeDate);

            NewGame.RunUntil(club.BackgroundUpgradeDate.Value);
            Assert.Equal(level, club.BackgroundLevel);
            // On that date the level rises and the nullable date is cleared.
            Assert.Null(club.BackgroundUpgradeDate);
        }

        [Fact]
        public void Job33_TheStadiumCapacityGrowsOnItsUpgradeDate()
        {
            // a club whose stadium has room for the smallest item (100 seats), else the item is locked
            const int seats = 100;
            // Chooses the first club whose capacity plus 100 seats stays within its maximum.
            NewGame.Start(() => GameDatabaseService.GetClubList(true).First(x => x.StadiumCapacity + seats <= GameFacilityService.GetStadiumCapacityMaxCapacity(x)));
            var club = User.Club;
            var capacity = club.StadiumCapacity;

            // FacilitiesScreen_UpgradeStadiumCapacityControl_ItemControlModel.UpgradeButtonClickAction for that item
            var price = GameFacilityService.GetStadiumCapacityUpgradePrice(club, seats);
            Afford(price);
            var money = User.Finances;
            GameFacilityService.ScheduleStadiumCapacityUpgrade(User.Club, seats);

            Assert.Equal(money - price.ToRoundedNumber(), User.Finances);
            Assert.Equal(Constants.CurrentDate.AddDays(GameFacilityService.GetStadiumCapacityUpgradeDurationInDays(seats)), club.StadiumCapacityUpgradeDate);

            NewGame.RunUntil(club.StadiumCapacityUpgradeDate.Value);
            // Capacity grows by exactly the seats bought, and the pending date is cleared.
            Assert.Equal(capacity + seats, club.StadiumCapacity);
            Assert.Null(club.StadiumCapacityUpgradeDate);
        }

        [Fact]
        public void Job34_AHomeMatchTicketIncomeFollowsTheTicketsPrice()
        {
            NewGame.Start();
            var club = User.Club;
            // The price at the default setting, read before the setting is changed.
            var normalPrice = GameFinancesService.GetTicketsPrice(club);

            // FacilitiesScreen_SetTicketsPriceControl_ItemControlModel.SetButtonClickAction for "very high"
            User.TicketsPrice = EGameTicketsPrice.VeryHigh;

            // FacilitiesScreen_TicketsPriceControlModel
            var price = GameFinancesService.GetTicketsPrice(club);
            // Very high adds 30 percent of the normal price on top of it and lowers attendance by
            // 30 percent.
            Assert.Equal(normalPrice + 30.PercentsToValue(normalPrice), price);
            Assert.Equal(-30, GameClubMatchService.GetAttendanceBonusPercents(User.TicketsPrice));

            // the user's first home match, played
            GameClubMatch match;
            // Automatic mode is turned on only for the run and always turned off again, since the
            // setting is static and shared by every later test.
            GameSettingsService.AutomaticMode = true;
            try
            {
                do
                {
                    // Runs to the user's matches until one is at home; away games bring no ticket
                    // money.
                    match = NewGame.RunToUserMatch();
                } while (!match.HomeClub.IsUserClub);
                // One more day gets the match played and its tickets booked, which the checks
                // below rely on.
                NewGame.NextDay();
            }
            finally
            {
                GameSettingsService.AutomaticMode = false;
            }

            Assert.NotNull(match.Result);
            // Attendance is at least one and never above the stadium's capacity.
            Assert.InRange(match.Result.Attendance, 1, club.StadiumCapacity);
            var tickets = GameDatabaseService.GetUserFinancesDiaryList(Constants.CurrentSeasonYear)
                .Where(x => x.Type == EGameFinancesDiary.Tickets).Select(x => x.Money).ToList();
            // Exactly one ticket entry is booked: the attendance times the very high price.
            Assert.Equal(new[] { match.Result.Attendance * GameFinancesService.GetTicketsPrice(club) }, tickets);
        }

        // The points the regular stage gives: 3 for a win, 2 after overtime, 1 for an overtime loss.
        private static int Points(GameMatchResult result, bool home)
        {
            // Decides the win from the side asked for, so the same result gives both clubs their
            // own points.
            var won = home ? result.HomeScore > result.AwayScore : result.AwayScore > result.HomeScore;
            // E.g. a 3-2 overtime result gives the home club 2 and the away club 1; a regulation
            // loss gives 0.
            return won ? (result.Overtime ? 2 : 3) : (result.Overtime ? 1 : 0);
        }

        // A new game starts with next to no money: a prize pays for what the job buys, so that its button shows.
        private static void Afford(int price)
        {
            // Tops up only when the money falls short, with a Prize entry of the gap: 100 in hand
            // and a price of 300 adds 200, leaving 0 after the purchase.
            if (User.Finances - price.ToRoundedNumber() < 0)
            {
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Prize, price.ToRoundedNumber() - User.Finances);
            }
        }
    }
}
