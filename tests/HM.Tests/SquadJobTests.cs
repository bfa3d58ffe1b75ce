/*
 * Runs whole games through NewGame and the static engine services (GameDatabaseService,
 * GameClubService, GameDraftService, GameTransferService, GameValidationService) the way the team,
 * transfer, draft and statistics screens call them, then checks the results against queries built
 * straight from the player and club tables. Each test starts with NewGame.Start, optionally
 * choosing the user's club, and moves the calendar with RunUntil, NextDay or RunToUserMatch before
 * it queries. The private helpers at the end stand in for the screen models: the search filters,
 * the setters on the player items, and the draft list's filter and order. Every assertion reads
 * the shared game state through GameDatabaseService.User and GameDatabaseService.Constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using Xunit;

namespace HM.Tests
{
    // Jobs 11-14, 24, 28: the team, transfers and statistics screens, through the engine calls their models make.
    public class SquadJobTests
    {
        [Fact]
        public void Job11_RostersListTheClubsPlayersAndTheNominatedNationalTeam()
        {
            NewGame.Start();
            var user = GameDatabaseService.User.Club;
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            // The first club in the user's league that is not the user's own.
            var otherClub = GameDatabaseService.GetClubList(user.League).First(x => !x.IsUserClub);

            // The national team is named for the World Championship (1 May): the season runs to it.
            NewGame.RunUntil(new DateTime(season + 1, 5, 1), automatic: true);

            // TeamScreenModel.GetPlayerList, mode by mode
            var active = GameDatabaseService.GetActiveContractAndCurrentPlayerList(GameDatabaseService.User.Club, true);
            var passive = GameDatabaseService.GetPassiveUserClubPlayerList().OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();
            var club = GameDatabaseService.GetActiveContractAndCurrentPlayerList(otherClub, true);
            var nation = GameDatabaseService.GetNominatedPlayerList(GameDatabaseService.User.Nation).OrderBy(x => x.Position).ThenByDescending(x => x.Quality).ToList();

            // The active list must match every active player with ContractYears > 0 who is
            // contracted to the user's club or currently playing for it.
            Assert.Equal(ContractedOrPlaying(user), active.Select(x => x.Id).OrderBy(x => x));
            // The banner's warning names each position short of healthy players (injuries may leave one short)
            var healthy = active.Where(x => x.CurrentClub.IsUserClub && !x.IsInjured).ToLookup(x => x.Position);
            // The expected messages have the form "D = 5", one for each position whose healthy
            // user-club players fall below the minimum, in enum order.
            Assert.Equal(Enum.GetValues<EGamePlayerPosition>().Where(x => healthy[x].Count() < GameClubService.GetMinimumPlayersCount(x)).Select(x => $"{x} = {healthy[x].Count()}"),
                GameValidationService.ValidateUserClubRoster());
            Assert.Equal(ContractedOrPlaying(otherClub), club.Select(x => x.Id).OrderBy(x => x));
            // only a loan between the two clubs (AutoLoanPlayersWithBadForm: the same nation, quality +-5) lists a player in both
            Assert.DoesNotContain(club, x => x.LoanClub == null && active.Any(y => y.Id == x.Id));

            Assert.All(passive, x => Assert.Equal(EGamePlayer.PassiveUserClub, x.Type));
            Assert.All(passive, x => Assert.True(x.ContractClub.IsUserClub));
            // The passive list must cover at least the minimum number of players at each position.
            Assert.All(Enum.GetValues<EGamePlayerPosition>(), x => Assert.True(passive.Count(y => y.Position == x) >= GameClubService.GetMinimumPlayersCount(x)));

            // The nominated team must have exactly the optimum count at each position, and every
            // nominee must be from the user's nation.
            Assert.All(Enum.GetValues<EGamePlayerPosition>(), x => Assert.Equal(GameNationService.GetOptimumPlayersCount(x), nation.Count(y => y.Position == x)));
            Assert.All(nation, x => Assert.Equal(GameDatabaseService.User.Nation.Id, x.Nation.Id));
        }

        [Fact]
        public void Job12_SearchFindsFreeAgentsAndFiltersByLeagueAndPosition()
        {
            NewGame.Start();
            var user = GameDatabaseService.User.Club;

            // A free agent: the user releases his weakest player (PlayerScreen_ReleasePlayerControlModel.ConfirmButtonClickAction).
            var released = GameDatabaseService.GetActiveContractPlayerList(user, true).OrderBy(x => x.Quality).First();
            // Terminating the contract turns the weakest player into a free agent.
            GameTransferService.TerminateContract(released);

            // The search screen's filters as RefreshSearchOptions sets them, then the contract "free player" (0).
            var freeAgents = Search(contractYear: 0);

            Assert.Contains(freeAgents, x => x.Id == released.Id);
            // Every result must have an expired contract, and the set must equal
            // GetFreePlayerList.
            Assert.All(freeAgents, x => Assert.True(x.IsContractExpired));
            Assert.Equal(GameDatabaseService.GetFreePlayerList().Select(x => x.Id).OrderBy(x => x), freeAgents.Select(x => x.Id).OrderBy(x => x));

            // League and position: the defenders playing in the user's league, best first.
            var defenders = Search(league: user.League, position: EGamePlayerPosition.D);

            // The expected defenders are the active D players currently playing for each club in
            // the league.
            var expected = GameDatabaseService.GetClubList(user.League).SelectMany(x => GameDatabaseService.GetActiveCurrentPlayerList(x, EGamePlayerPosition.D, true));
            Assert.Equal(expected.Select(x => x.Id).OrderBy(x => x), defenders.Select(x => x.Id).OrderBy(x => x));
            // The qualities must already run in descending order, as the Quality/DESC ordering
            // sets them.
            Assert.Equal(defenders.Select(x => x.Quality).OrderByDescending(x => x), defenders.Select(x => x.Quality));
            // The released player, now without a club, must not show up under the league filter.
            Assert.DoesNotContain(defenders, x => x.Id == released.Id);

            // A name with its nation finds the player.
            var star = defenders.First();
            // The top defender's surname together with his nation must find him.
            Assert.Contains(Search(surname: star.Surname, nation: star.Nation), x => x.Id == star.Id);
        }

        [Fact]
        public void Job13_LinesSetByHandAutoAndClearedAreWhatTheValidationChecks()
        {
            NewGame.Start();
            var user = GameDatabaseService.User.Club;
            // Only healthy players currently playing for the user's club are put into the lines.
            var roster = GameDatabaseService.GetActiveContractAndCurrentPlayerList(user, true).Where(x => x.CurrentClub.IsUserClub && !x.IsInjured).ToList();
            // Each position's candidates, best CurrentQuality first.
            List<GamePlayer> Best(EGamePlayerPosition position) => roster.Where(x => x.Position == position).OrderByDescending(x => x.CurrentQuality).ToList();

            // A new game starts with formation messages, so the lines below are what clears them.
            Assert.NotEmpty(GameValidationService.ValidateUserClubFormations());

            // The player items' setters: lines (two goalies, four lines of two defenders and three forwards), then PP/PK/SO.
            var goalies = Best(EGamePlayerPosition.G);
            var defenders = Best(EGamePlayerPosition.D);
            var forwards = new[] { EGamePlayerPosition.LW, EGamePlayerPosition.C, EGamePlayerPosition.RW }.ToDictionary(x => x, Best);
            // Goalies take indexes 1 and 2.
            for (var i = 0; i < 2; i++) SetFormationIndex(goalies[i], i + 1);
            for (var i = 0; i < 8; i++) SetFormationIndex(defenders[i], i / 2 + 1);
            foreach (var line in forwards.Values) for (var i = 0; i < 4; i++) SetFormationIndex(line[i], i + 1);

            // Power play: the first defender pair and the first-line forwards, five players in
            // all.
            foreach (var player in new[] { defenders[0], defenders[1] }.Concat(forwards.Values.Select(x => x[0]))) SetAvailableForPP(player, true);
            // Penalty kill: the second defender pair plus the second-line C and LW.
            foreach (var player in new[] { defenders[2], defenders[3], forwards[EGamePlayerPosition.C][1], forwards[EGamePlayerPosition.LW][1] }) SetAvailableForPK(player, true);
            // Shoot-out: the three first-line forwards plus the second-line LW and C.
            foreach (var player in forwards.Values.Select(x => x[0]).Concat(new[] { forwards[EGamePlayerPosition.LW][1], forwards[EGamePlayerPosition.C][1] })) SetAvailableForSO(player, true);

            Assert.Empty(GameValidationService.ValidateUserClubRoster().Concat(GameValidationService.ValidateUserClubFormations()));
            Assert.Equal(22, GameDatabaseService.GetActiveCurrentPlayerListInFormation(user, false).Count);

            // Taking a power-play defender out of the lines takes him off the power play too.
            SetFormationIndex(defenders[0], 0);
            Assert.False(defenders[0].ClubIsAvailableForPP);
            // Seven defenders are left in the lines, and the power play is short by one.
            Assert.Equal(new[] { "D = 7", "PP !!!" }, GameValidationService.ValidateUserClubFormations());

            // TeamScreen_UserFormationsMenuControlModel.ClearFormationsButtonClickAction
            GameClubService.ClearFormationsForClub(GameDatabaseService.User.Club);
            Assert.Empty(GameDatabaseService.GetActiveCurrentPlayerListInFormation(user, true));
            // After clearing, every position reports zero and all three special teams are flagged,
            // eight messages in all.
            Assert.Equal(new[] { "G = 0", "D = 0", "LW = 0", "C = 0", "RW = 0", "PP !!!", "PK !!!", "SO !!!" }, GameValidationService.ValidateUserClubFormations());

            // TeamScreen_UserFormationsMenuControlModel.AutoFormationsButtonClickAction
            GameClubService.AutoFormationsForClub(GameDatabaseService.User.Club, true);
            Assert.Empty(GameValidationService.ValidateUserClubFormations());
            Assert.Equal(goalies[0].CurrentQuality, GameDatabaseService.GetActiveCurrentPlayerListInFormation(user, EGamePlayerPosition.G, false).Single(x => x.ClubFormationIndex == 1).CurrentQuality);
            var autoDefenders = GameDatabaseService.GetActiveCurrentPlayerListInFormation(user, EGamePlayerPosition.D, false);
            Assert.Equal(8, autoDefenders.Count);
            // No defender left out of the lines may beat the weakest auto pick; DefaultIfEmpty(0)
            // keeps Max from throwing when every defender made the lines.
            Assert.True(autoDefenders.Min(x => x.CurrentQuality) >= defenders.Where(x => x.ClubFormationIndex == 0).Select(x => x.CurrentQuality).DefaultIfEmpty(0).Max());
        }

        [Fact]
        public void Job14_OnTheDraftDayAiClubsAndTheUserDraftInThePicksOrder()
        {
            // The user takes the first club of the NHL-schedule league, the league that holds the
            // draft.
            NewGame.Start(() => GameDatabaseService.GetClubList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL)).First());
            var user = GameDatabaseService.User.Club;
            var season = GameDatabaseService.Constants.CurrentSeasonYear;

            // The season in automatic mode to the eve of the draft; the next day the flow stops for the user's draft.
            NewGame.RunUntil(new DateTime(season + 1, 6, 10), automatic: true);
            // NextDay returning true means the flow stopped on the draft day.
            Assert.True(NewGame.NextDay());
            Assert.True(GameDatabaseService.Constants.IsDraftDay);

            // TeamScreenModel(Draft) on the draft day sets the picks' order.
            GameDraftService.SetDraftPicksPosition();
            var picks = GameDatabaseService.GetDraftPickList(season);
            // Positions run from 1 to seven times the league's club count, for example 1 to 224
            // for 32 clubs.
            Assert.Equal(Enumerable.Range(1, 7 * GameDatabaseService.GetClubList(user.League).Count), picks.Select(x => x.Position));
            var userPick = picks.First(x => x.CurrentClub.IsUserClub);
            // The AI picks that come before the user's first pick.
            var aiPicks = picks.TakeWhile(x => !x.CurrentClub.IsUserClub).ToList();

            // TeamScreen_DraftMenuControlModel.DraftMoreButtonClickAction: the AI clubs draft up to the user's pick.
            if (aiPicks.Any())
            {
                GameDraftService.ManualComputerDraftMore();
            }

            // The drafted players must follow the AI picks club by club and position by position.
            Assert.Equal(aiPicks.Select(x => (x.CurrentClub.Id, x.Position)), DraftedThisSeason().Select(x => (x.DraftClub.Id, x.DraftPosition)));
            // Used picks leave the list, so the user's pick is now at the front.
            Assert.Equal(userPick.Id, GameDatabaseService.GetDraftPickList(season).First().Id);

            // The item's DraftButtonClickAction on the best prospect left in the list.
            var prospect = DraftScreenPlayerList().First(x => x.DraftClub == null);
            GameDraftService.ManualUserDraft(prospect);

            Assert.Equal(user.Id, prospect.DraftClub.Id);
            Assert.Equal((season, userPick.Round, userPick.Position), (prospect.DraftSeasonYear, prospect.DraftRound, prospect.DraftPosition));
            Assert.Equal(user.Id, prospect.RightsOwnerClub?.Id);
            Assert.DoesNotContain(GameDatabaseService.GetDraftPickList(season), x => x.Id == userPick.Id);
            // The drafted prospect stays in the draft screen's list, because his DraftSeasonYear
            // is now this season.
            Assert.Contains(DraftScreenPlayerList(), x => x.Id == prospect.Id);

            // TeamScreen_DraftMenuControlModel.DraftOneButtonClickAction: the next pick is an AI club's.
            var nextPick = GameDatabaseService.GetDraftPickList(season).First();
            // One draft-one call must use an AI club's pick, so the user must not hold two picks
            // in a row here.
            Assert.False(nextPick.CurrentClub.IsUserClub);
            GameDraftService.ManualComputerDraftOne();

            var drafted = DraftedThisSeason().Last();
            Assert.Equal((nextPick.CurrentClub.Id, nextPick.Position), (drafted.DraftClub.Id, drafted.DraftPosition));
            // The count covers the AI picks drafted earlier, the user's pick and this one.
            Assert.Equal(aiPicks.Count + 2, DraftedThisSeason().Count);
        }

        [Fact]
        public void Job24_AnAcceptableTradeMovesThePlayersAndPicksBothWays()
        {
            NewGame.Start(() => GameDatabaseService.GetClubList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL)).First());
            var user = GameDatabaseService.User.Club;
            // Trades are only allowed up to the league's transfer deadline.
            Assert.True(GameDatabaseService.Constants.CurrentDate <= GameLeagueService.GetTransferDeadline(user.League));

            // TransfersScreenModel: the user's league, an AI club of it; both trade tables.
            var aiClub = GameDatabaseService.GetClubList(user.League, GameDatabaseService.Constants.CurrentSeasonYear).Where(x => !x.IsUserClub).OrderBy(x => x.CurrentName).First();
            var userPlayers = GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true);
            var aiPlayers = GameDatabaseService.GetActiveContractPlayerList(aiClub, true);

            // Selected: the user's most valuable player and first pick for the AI club's least valuable player and last pick.
            var userPlayer = userPlayers.Where(x => !x.IsInjured).OrderByDescending(x => x.CurrentValue).First();
            var userPick = GameDatabaseService.GetDraftPickList(GameDatabaseService.User.Club).First();
            var aiPlayer = aiPlayers.OrderBy(x => x.CurrentValue).First();
            var aiPick = GameDatabaseService.GetDraftPickList(aiClub).Last();

            // TransfersScreen_MenuControlModel: the hand shake only for the fair side.
            Assert.False(GameTransferService.IsUserPlayersExchangeAcceptable([aiPlayer], [aiPick], [userPlayer], [userPick]));
            Assert.True(GameTransferService.IsUserPlayersExchangeAcceptable([userPlayer], [userPick], [aiPlayer], [aiPick]));

            // DoTransferButtonClickAction
            GameTransferService.UserPlayersExchange(GameDatabaseService.User.Club, [userPlayer], [userPick], aiClub, [aiPlayer], [aiPick]);

            // The rebuilt trade tables.
            var userTable = GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true);
            var aiTable = GameDatabaseService.GetActiveContractPlayerList(aiClub, true);
            Assert.Contains(userTable, x => x.Id == aiPlayer.Id);
            Assert.DoesNotContain(userTable, x => x.Id == userPlayer.Id);
            Assert.Contains(aiTable, x => x.Id == userPlayer.Id);
            Assert.DoesNotContain(aiTable, x => x.Id == aiPlayer.Id);
            // A one-for-one swap keeps the user's roster size.
            Assert.Equal(userPlayers.Count, userTable.Count);
            Assert.Contains(GameDatabaseService.GetActiveContractAndCurrentPlayerList(user, true), x => x.Id == aiPlayer.Id);

            Assert.Contains(GameDatabaseService.GetDraftPickList(GameDatabaseService.User.Club), x => x.Id == aiPick.Id);
            Assert.DoesNotContain(GameDatabaseService.GetDraftPickList(GameDatabaseService.User.Club), x => x.Id == userPick.Id);
            Assert.Contains(GameDatabaseService.GetDraftPickList(aiClub), x => x.Id == userPick.Id);
            // A traded pick keeps its original club.
            Assert.Equal(aiClub.Id, aiPick.OriginalClub.Id);
        }

        [Fact]
        public void Job28_PlayerStatisticsHoldTheGoalsOfTheMatchesPlayed()
        {
            NewGame.Start();
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            // To the user's first match, then two weeks of match days.
            NewGame.RunToUserMatch();
            NewGame.RunUntil(GameDatabaseService.Constants.CurrentDate.AddDays(14), automatic: true);

            // StatisticsScreenModel's defaults: the user's league's nation, the user's league, the latest season, all clubs, regular stage.
            var nation = GameDatabaseService.GetLeagueNationList().First(x => x.Id == GameDatabaseService.User.Club.League.Nation.Id);
            var league = GameDatabaseService.GetLeagueList(nation).First(x => x.Id == GameDatabaseService.User.Club.League.Id);
            var seasonYear = GameDatabaseService.GetSeasonList().First().Year;
            // The latest season in the list must be the current one.
            Assert.Equal(season, seasonYear);
            var players = GameDatabaseService.GetPlayerStatisticsList(league, seasonYear);

            var clubs = GameDatabaseService.GetClubList(league, seasonYear, true);
            Assert.NotEmpty(GameDatabaseService.GetClubMatchList(league, seasonYear).Where(x => x.WasPlayed));
            foreach (var club in clubs)
            {
                // The club filter: its players' goals are the goals its regular-stage matches gave (a shoot-out win adds one to the score, not to a scorer).
                var matches = GameDatabaseService.GetClubMatchList(club, seasonYear, true).Where(x => x.Type == EGameClubMatch.MainStage).ToList();
                // A shoot-out win adds one goal to the winner's score with no scorer, so it is
                // taken off: a 3-2 home shoot-out win counts 2 goals for the home club.
                var goals = matches.Sum(x => x.HomeClub.Id == club.Id
                    ? x.Result.HomeScore - (x.Result.Shootout && x.Result.HomeScore > x.Result.AwayScore ? 1 : 0)
                    : x.Result.AwayScore - (x.Result.Shootout && x.Result.AwayScore > x.Result.HomeScore ? 1 : 0));
                var clubPlayers = GameDatabaseService.GetPlayerStatisticsList(league, club, seasonYear);

                Assert.Equal(goals, clubPlayers.Sum(x => x.R_G));
                // No player can have more games than his club played in the regular stage.
                Assert.All(clubPlayers, x => Assert.True(x.R_GP <= matches.Count));
                // The club filter must return exactly the full list's players for that club.
                Assert.Equal(clubPlayers.Select(x => x.Id).OrderBy(x => x), players.Where(x => x.Club.Id == club.Id).Select(x => x.Id).OrderBy(x => x));
            }

            // The attackers' table has its leader's points; the playoff phase has nothing yet.
            var attackers = players.Where(x => x.Position == EGamePlayerPosition.LW || x.Position == EGamePlayerPosition.C || x.Position == EGamePlayerPosition.RW)
                .OrderByDescending(x => x.R_TP).Take(17).ToList();
            Assert.True(attackers.First().R_TP > 0);
            // No playoff games have been played yet.
            Assert.All(players, x => Assert.Equal(0, x.P_GP));
        }

        // The active players under contract with the club or playing for it (loans in and out), straight from the player table.
        private static IEnumerable<string> ContractedOrPlaying(GameClub club)
        {
            return GameDatabaseService.GetActivePlayerList()
                .Where(x => x.ContractYears > 0 && (x.ContractClub?.Id == club.Id || x.CurrentClub?.Id == club.Id))
                .Select(x => x.Id)
                .OrderBy(x => x);
        }

        // TeamScreenModel.GetSearchPlayerList with the filters as the screen passes them (the empty items have no Id).
        private static List<GamePlayer> Search(string surname = null, GameNation nation = null, GameLeague league = null, EGamePlayerPosition? position = null, int contractYear = -1)
        {
            // The scouting percentage is the facility level times the per-level percentage, and 0
            // when the club has no scouting facility.
            var scoutingFacility = GameDatabaseService.User.Club.Facilities.FirstOrDefault(x => x.Type == EGameFacility.Scouting);
            var scoutingPercents = (scoutingFacility?.Level ?? 0) * GameFacilityService.GetFacilityPercents(EGameFacility.Scouting);

            // Placeholder nation, league and club objects with a null Id stand for the "all"
            // entries, and -1 for contractYear means no contract filter.
            return GameDatabaseService.GetActivePlayerListFiltered(
                scoutingPercents,
                null,
                surname,
                nation ?? new GameNation { Id = null },
                league ?? new GameLeague { Id = null },
                null,
                null,
                null,
                null,
                position,
                contractYear,
                null,
                new GameClub { Id = null },
                EGamePlayerOrderingPropertyOption.Quality,
                EGamePlayerOrderingWayOption.DESC);
        }

        // TeamScreen_PlayersControl_ItemControlModel setters (the engine part).
        private static void SetFormationIndex(GamePlayer player, int index)
        {
            player.ClubFormationIndex = index;
            // Leaving the lines keeps a player in the match squad only while the user's match for
            // today is in progress, and takes him off all special teams.
            if (index == 0)
            {
                player.ClubIsInMatchSquad = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
                player.ClubIsAvailableForPP = false;
                player.ClubIsAvailableForPK = false;
                player.ClubIsAvailableForSO = false;
            }
            else
            {
                player.ClubIsInMatchSquad = true;
            }
        }

        private static void SetAvailableForPP(GamePlayer player, bool value) => player.ClubIsAvailableForPP = value;

        private static void SetAvailableForPK(GamePlayer player, bool value) => player.ClubIsAvailableForPK = value;

        private static void SetAvailableForSO(GamePlayer player, bool value) => player.ClubIsAvailableForSO = value;

        // TeamScreenModel.GetPlayerList in Draft mode.
        private static List<GamePlayer> DraftScreenPlayerList()
        {
            // Keeps players born in the draft year who were drafted this season, or are undrafted
            // and not contracted to an NHL-schedule club; undrafted players sort first (false
            // before true), then by draft position, then by DraftScore, highest first.
            var seasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
            return GameDatabaseService.GetActiveOrPassiveDraftPlayerList()
                .Where(x => x.BirthDate.Year == GameDraftService.GetDraftYear())
                .Where(x => x.DraftSeasonYear == seasonYear || (x.DraftSeasonYear == 0 && (x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)))
                .OrderBy(x => x.DraftClub != null)
                .ThenBy(x => x.DraftPosition)
                .ThenByDescending(x => x.DraftScore)
                .ToList();
        }

        private static List<GamePlayer> DraftedThisSeason()
        {
            // This season's drafted players in pick order, which lets the draft test compare them
            // with the picks in order.
            var seasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
            return GameDatabaseService.GetActiveOrPassiveDraftPlayerList().Where(x => x.DraftSeasonYear == seasonYear && x.DraftClub != null).OrderBy(x => x.DraftPosition).ToList();
        }
    }
}
