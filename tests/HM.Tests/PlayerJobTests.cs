/*
 * Each fact starts a fresh game through NewGame.Start, in most facts on a mid-table club outside
 * the NHL, then calls GameTransferService, GameClubService and GameClubMatchService the way the
 * player and tactics screens do, and asserts on rosters, contracts, finances and transfer history.
 * The helpers LoanIn, SellAPlayer, StartContractNegotiation and StartBuyNegotiation open
 * negotiations and hand back one the other side is willing to pursue. ListedBy reports which
 * clubs' current rosters hold a player, and PlayUserMatch runs BeforeClubMatch, FullMatch and
 * AfterClubMatch in that order. All game state sits in GameDatabaseService's static members, and
 * every fact calls Start first, which resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Settings;
using ELBELIA.RT.Services.Sound;
using RT.Shared;
using Xunit;

namespace HM.Tests
{
    // Jobs 15-23: the Tactics screen and the Player screen, through the engine calls their models make.
    // Negotiations are random: the tests click on as a user would (the next player, the next offer) until the screen offers the deal.
    public class PlayerJobTests
    {
        [Fact]
        public void Job15_EachLinesTacticsAndIceTimeAreWhatTheMatchReads()
        {
            NewGame.Start();
            var club = GameDatabaseService.User.Club;
            var match = NewGame.RunToUserMatch();

            // TacticsScreen_SetFormationTactics/TimeControl_ItemControlModel.SetButtonClickAction for lines 2 and 4
            club.Tactics.SetTacticsForIndex(2, EGameFormationTactics.Defensive);
            club.Tactics.SetTimeForIndex(2, EGameFormationTime.Minimum);
            club.Tactics.SetTacticsForIndex(4, EGameFormationTactics.Overflow);
            club.Tactics.SetTimeForIndex(4, EGameFormationTime.Maximum);

            // MatchScreenModel: the match starts
            match.Progress = new GameMatchProgress();
            // The settings were written to club.Tactics, but the asserts read club.MatchTactics,
            // so they only pass if BeforeClubMatch carries each line's settings into the match
            // copy.
            GameClubMatchService.BeforeClubMatch(match, match.HomeClub, match.AwayClub);

            Assert.Equal(EGameFormationTactics.Defensive, club.MatchTactics.GetTacticsForIndex(2));
            Assert.Equal(EGameFormationTime.Minimum, club.MatchTactics.GetTimeForIndex(2));
            Assert.Equal(EGameFormationTactics.Overflow, club.MatchTactics.GetTacticsForIndex(4));
            Assert.Equal(EGameFormationTime.Maximum, club.MatchTactics.GetTimeForIndex(4));
            Assert.Contains(4, club.MatchTactics.IsInTime(EGameFormationTime.Maximum));
            Assert.DoesNotContain(2, club.MatchTactics.IsInTime(EGameFormationTime.Below));
        }

        [Fact]
        public void Job16_AfterAutoLinesTheSpecialFormationsListThePlayersMarkedForThem()
        {
            NewGame.Start();
            var club = GameDatabaseService.User.Club;

            // TeamScreen_UserFormationsMenuControlModel.AutoFormationsButtonClickAction
            var squad = GameClubService.AutoFormationsForClub(club, true);

            // TacticsScreen_MenuControlModel.SpecialFormationsButtonClickAction: the PowerPlay, PenaltyKill and ShootOut models
            var playerList = GameDatabaseService.GetActiveCurrentPlayerListInFormation(club, true);
            var goalie = playerList.FirstOrDefault(x => x.Position == EGamePlayerPosition.G && x.ClubFormationIndex == 1);
            // Sorting by line, then by quality descending, gives the order the picks below take
            // from: the first two defencemen, then the first LW, C and RW.
            var powerPlayList = playerList.Where(x => x.ClubIsAvailableForPP).OrderBy(x => x.ClubFormationIndex).ThenByDescending(x => x.CurrentQuality).ToList();
            // FirstOrDefault yields null when a position is missing, which is why the count below
            // skips nulls and still expects five.
            var powerPlay = powerPlayList.Where(x => x.Position == EGamePlayerPosition.D).Take(2)
                .Append(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.LW))
                .Append(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.C))
                .Append(powerPlayList.FirstOrDefault(x => x.Position == EGamePlayerPosition.RW)).ToList();
            var penaltyKillList = playerList.Where(x => x.ClubIsAvailableForPK).OrderBy(x => x.ClubFormationIndex).ThenByDescending(x => x.CurrentQuality).ToList();
            // Penalty kill takes two defencemen and then two skaters of any forward position, from
            // the same line-then-quality order.
            var penaltyKill = penaltyKillList.Where(x => x.Position == EGamePlayerPosition.D).Take(2)
                .Concat(penaltyKillList.Where(x => x.Position != EGamePlayerPosition.D && x.Position != EGamePlayerPosition.G).Take(2)).ToList();
            // Shoot-out ignores lines: the five best skaters by quality among those marked for it.
            var shootOut = playerList.Where(x => x.Position != EGamePlayerPosition.G && x.ClubIsAvailableForSO).OrderByDescending(x => x.CurrentQuality).Take(5).ToList();

            Assert.NotNull(goalie);
            Assert.Contains(goalie.Id, squad.Select(x => x.Id));
            Assert.Equal(5, powerPlay.Count(x => x != null));
            Assert.Equal(4, penaltyKill.Count);
            Assert.Equal(5, shootOut.Count);
            // Ids are sorted on both sides, so only membership matters: the players
            // AutoFormationsForClub marked for each formation must be exactly the ones the screen
            // picks.
            Assert.Equal(squad.Where(x => x.ClubIsAvailableForPP).Select(x => x.Id).OrderBy(x => x), powerPlay.Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(squad.Where(x => x.ClubIsAvailableForPK).Select(x => x.Id).OrderBy(x => x), penaltyKill.Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(squad.Where(x => x.ClubIsAvailableForSO).Select(x => x.Id).OrderBy(x => x), shootOut.Select(x => x.Id).OrderBy(x => x));
        }

        [Fact]
        public void Job17_APlayersScreenListsHisTransferAndHisMatches()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;
            // A centre is loaned in so his season statistics split between the club holding his
            // contract and the user's club.
            var player = LoanIn(GameDatabaseService.GetActivePlayerList().Where(x => x.Position == EGamePlayerPosition.C));
            // ContractClub still names the owning club after a loan in, as Job21 also asserts.
            var formerClub = player.ContractClub;

            var leagueMatches = 0;
            // Only main-stage league matches count toward the two; other matches found by
            // RunToUserMatch are still played but don't raise the count.
            while (leagueMatches < 2)
            {
                var match = NewGame.RunToUserMatch();

                // Team screen before the match: auto lines, then the loaned centre swaps places with the first line's centre
                GameClubService.AutoFormationsForClub(club, true);
                var first = GameDatabaseService.GetActiveCurrentPlayerListInFormation(club, EGamePlayerPosition.C, false).First(x => x.ClubFormationIndex == 1);
                if (!player.IsInjured && first != player)
                {
                    (player.ClubFormationIndex, first.ClubFormationIndex) = (1, player.ClubFormationIndex);
                    (player.ClubIsInMatchSquad, first.ClubIsInMatchSquad) = (true, player.ClubIsInMatchSquad);
                    (player.ClubIsAvailableForPP, first.ClubIsAvailableForPP) = (first.ClubIsAvailableForPP, player.ClubIsAvailableForPP);
                    (player.ClubIsAvailableForPK, first.ClubIsAvailableForPK) = (first.ClubIsAvailableForPK, player.ClubIsAvailableForPK);
                    (player.ClubIsAvailableForSO, first.ClubIsAvailableForSO) = (first.ClubIsAvailableForSO, player.ClubIsAvailableForSO);
                }

                // An empty list means the swapped lines raise no validation message before the
                // match is played.
                Assert.Empty(GameValidationService.ValidateUserClubFormations());
                PlayUserMatch(match);
                Assert.True(match.WasPlayed);
                leagueMatches += match.League != null && match.Type == EGameClubMatch.MainStage ? 1 : 0;
            }

            // PlayerScreenModel.InitializeModel
            var transferHistory = GameDatabaseService.GetPlayerTransferHistory(player);
            var statistics = GameDatabaseService.GetPlayerStatisticsList(player);
            var qualityChanges = GameDatabaseService.GetPlayerQualityChangeList(player);

            // The last history entry is the loan in, recorded as SendToLoan with the user's club.
            var loan = transferHistory.Last();
            Assert.Equal(EGamePlayerTransferHistory.SendToLoan, loan.Type);
            Assert.Equal(club.Id, loan.Club.Id);
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            // Exactly two rows this season, the owner's first, then the user's club.
            Assert.Equal(new[] { formerClub.Id, club.Id }, statistics.Where(x => x.SeasonYear == season).Select(x => x.Club.Id));
            // The loan came before any match was played, so the owner's row holds no games.
            Assert.Equal(0, statistics.Single(x => x.Club.Id == formerClub.Id).R_GP);
            Assert.InRange(statistics.Single(x => x.Club.Id == club.Id).R_GP, 1, leagueMatches);
            // Qualities change on a season's first day (GamePlayerService.RecomputeQualityForAll): none yet in the first season
            Assert.Empty(qualityChanges);
        }

        [Fact]
        public void Job18_SigningAJuniorAndExtendingAContractBookTheAgreedTerms()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;

            // A junior of the user's club (PlayerScreen_ActionsMenu: Sign contract), one year
            var junior = GameDatabaseService.GetPassiveUserClubPlayerList().First();
            Assert.True(GameTransferService.CanSignContract(junior));
            GameTransferService.StartUserPlayerContractNegotiation(junior);
            var juniorNegotiation = GameDatabaseService.GetUserPlayerContractNegotiation(junior);
            Assert.True(juniorNegotiation.PlayerPatience > 0);
            // Read before finishing, because Finish must book exactly this wage for the one year.
            var juniorWage = juniorNegotiation.CurrentWageWithYearsBonus;
            GameTransferService.FinishUserPlayerContractNegotiation(junior, 1);

            Assert.Equal(EGamePlayer.Active, junior.Type);
            Assert.Equal((1, juniorWage), (junior.ContractYears, junior.ContractWage));
            Assert.Contains(junior.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));

            // A player in his last year (Extend contract) who is willing to talk, two more years after one round of haggling
            var player = GameDatabaseService.GetActiveContractPlayerList(club, true).Where(GameTransferService.CanExtendContract).OrderBy(x => x.ContractYears)
                .First(x => StartContractNegotiation(x).PlayerPatience > 0);
            var years = player.ContractYears;
            var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(player);
            negotiation.Years = 2;
            // A round of haggling is only tried when patience is above 25; otherwise the opening
            // terms are taken as they stand.
            if (negotiation.PlayerPatience > 25)
            {
                GameTransferService.NegotiateUserPlayerContractNegotiation(player, 2);
            }

            // Read after any haggling, since both the booked wage and the history's Money must
            // match the final figure.
            var wage = negotiation.CurrentWageWithYearsBonus;
            GameTransferService.FinishUserPlayerContractNegotiation(player, 2);

            // The two years are added to those left, e.g. 1 year left becomes 3.
            Assert.Equal((years + 2, wage), (player.ContractYears, player.ContractWage));
            var extension = GameDatabaseService.GetPlayerTransferHistory(player).Last();
            Assert.Equal((EGamePlayerTransferHistory.ExtendContract, club.Id, 2, wage), (extension.Type, extension.Club.Id, extension.Years, extension.Money));
        }

        [Fact]
        public void Job19_BuyingAPlayerMovesHimIntoTheUserRosterAndPaysHisClub()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;
            // A new game's purse buys nobody: the user sells first
            var sale = SellAPlayer();
            GameTransferService.FinishUserPlayerSellNegotiation(sale.Player, sale);
            var finances = GameDatabaseService.User.Finances;

            // PlayerScreen_ActionsMenu: Buy player, on players the purse covers until one's club and the player talk
            var player = GameDatabaseService.GetActivePlayerList().Where(GameTransferService.CanBuy).Where(x => x.CurrentValue * 125 / 100 <= finances)
                .OrderByDescending(x => x.Quality).First(x => StartBuyNegotiation(x) is { ClubPatience: > 0, PlayerPatience: > 0 });
            var seller = player.ContractClub;
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(player);
            // The opening offer itself must also fit the purse.
            Assert.True(finances - negotiation.CurrentOffer >= 0);
            negotiation.Years = 2;
            GameTransferService.FinishUserPlayerBuyNegotiation(player, 2);

            Assert.Equal(club.Id, player.ContractClub.Id);
            Assert.Equal((2, negotiation.CurrentWageWithYearsBonus), (player.ContractYears, player.ContractWage));
            Assert.Contains(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(seller, true).Select(x => x.Id));
            // Finances drop by the offer after ToRoundedNumber, not by the raw offer.
            Assert.Equal(finances - negotiation.CurrentOffer.ToRoundedNumber(), GameDatabaseService.User.Finances);
            // Finishing the purchase removes the negotiation.
            Assert.Null(GameDatabaseService.GetUserPlayerBuyNegotiation(player));

            // A club that won't talk (its player is too good for the user's club) shows no negotiation; when it expires, the user may ask again
            var refused = GameDatabaseService.GetActivePlayerList().Where(GameTransferService.CanBuy).First(x => x.Quality > club.CurrentQuality + 10);
            var refusal = StartBuyNegotiation(refused);
            // The negotiation object exists but with ClubPatience 0, which marks the refusal; it
            // still carries an ExpirationDate.
            Assert.Equal(0, refusal.ClubPatience);
            // The loop also runs on the expiration date itself, so the day after it has begun when
            // the negotiation is looked up.
            while (GameDatabaseService.Constants.CurrentDate <= refusal.ExpirationDate)
            {
                NewGame.NextDay();
            }

            Assert.Null(GameDatabaseService.GetUserPlayerBuyNegotiation(refused));
        }

        [Fact]
        public void Job20_SellingAPlayerMovesHimToTheBuyerAndBringsTheMoney()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;
            var finances = GameDatabaseService.User.Finances;

            // PlayerScreen_ActionsMenu: Sell player, then the table's first offer: Confirm
            var offer = SellAPlayer();
            var player = offer.Player;
            GameTransferService.FinishUserPlayerSellNegotiation(player, offer);

            Assert.Equal(offer.Club.Id, player.ContractClub.Id);
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.Contains(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(offer.Club, true).Select(x => x.Id));
            // Finances rise by the rounded offer.
            Assert.Equal(finances + offer.CurrentOffer.ToRoundedNumber(), GameDatabaseService.User.Finances);
            // No sell negotiation stays active for him once the sale is done.
            Assert.Empty(GameDatabaseService.GetUserPlayerActiveSellNegotiationList(player));
            var sale = GameDatabaseService.GetPlayerTransferHistory(player).Last();
            // History records BuySell with the buyer and the offer before rounding.
            Assert.Equal((EGamePlayerTransferHistory.BuySell, offer.Club.Id, offer.CurrentOffer), (sale.Type, sale.Club.Id, sale.Money));
        }

        [Fact]
        public void Job21_LoansMovePlayersBetweenRostersAndRecallsBringThemBack()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;

            // Loan in (PlayerScreen_LoanInPlayerControlModel.Confirm)
            var loanedIn = LoanIn(GameDatabaseService.GetActivePlayerList());
            var owner = loanedIn.ContractClub;
            Assert.Contains(loanedIn.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.DoesNotContain(loanedIn.Id, GameDatabaseService.GetActiveCurrentPlayerList(owner, true).Select(x => x.Id));

            // Loan out (LoanOutPlayerTable: the first club's offer, Confirm)
            var offer = GameDatabaseService.GetActiveContractPlayerList(club, true).Where(GameTransferService.CanLoanOut).OrderByDescending(x => x.Quality)
                .Select(x => { GameTransferService.StartUserPlayerLoanOutNegotiation(x); return GameDatabaseService.GetUserPlayerActiveLoanOutNegotiationList(x).FirstOrDefault(); })
                .First(x => x != null);
            var loanedOut = offer.Player;
            GameTransferService.FinishUserPlayerLoanOutNegotiation(loanedOut, offer);

            // After a loan out, CurrentClub is the borrower, ContractClub stays the user's club,
            // and LoanWage is the offer's wage.
            Assert.Equal((offer.Club.Id, club.Id, offer.CurrentWage), (loanedOut.CurrentClub.Id, loanedOut.ContractClub.Id, loanedOut.LoanWage));
            Assert.DoesNotContain(loanedOut.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.Contains(loanedOut.Id, GameDatabaseService.GetActiveCurrentPlayerList(offer.Club, true).Select(x => x.Id));
            Assert.Empty(GameDatabaseService.GetUserPlayerLoanOutNegotiationList(loanedOut));

            // Recall from loan (PlayerScreen_RecallFromLoanControlModel.Confirm): the user's own player costs three months' wages
            var finances = GameDatabaseService.User.Finances;
            Assert.True(GameTransferService.CanRecallFromLoan(loanedOut));
            GameTransferService.UnloanContract(loanedOut, true);
            Assert.True(GameTransferService.CanRecallFromLoan(loanedIn));
            // Sending the loaned in player back is expected to cost nothing: the finance check
            // below only subtracts the loaned out player's three months.
            GameTransferService.UnloanContract(loanedIn, true);

            Assert.Equal(EGameLoan.NotSet, loanedOut.LoanType);
            Assert.Contains(loanedOut.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.DoesNotContain(loanedOut.Id, GameDatabaseService.GetActiveCurrentPlayerList(offer.Club, true).Select(x => x.Id));
            Assert.Contains(loanedIn.Id, GameDatabaseService.GetActiveCurrentPlayerList(owner, true).Select(x => x.Id));
            Assert.DoesNotContain(loanedIn.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            // E.g. a contract wage of 1000 costs 3000 before ToRoundedNumber.
            Assert.Equal(finances - (loanedOut.ContractWage * 3).ToRoundedNumber(), GameDatabaseService.User.Finances);
        }

        [Fact]
        public void Jobs19_20_24_APlayerOnLoanWhoChangesClubsLeavesHisLoanAndStandsOnceAtHisNewClub()
        {
            NewGame.Start(ClubOutsideTheNhl);
            var club = GameDatabaseService.User.Club;
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            // Clubs of the user's league sorted by name, so the clubs picked from it below are the
            // same on every run.
            var others = GameDatabaseService.GetClubList(club.League, season, false).OrderBy(x => x.CurrentName).ToList();
            // Every expected move, player and destination, is checked together once all three
            // kinds of transfer are done.
            var moves = new List<(GamePlayer Player, GameClub To)>();

            // Sell: the user loans out the player a club offers for (LoanOutPlayerTable: Confirm), then confirms the sale
            var sale = SellAPlayer();
            // The sold player is first loaned to a club other than the buyer, so the sale goes
            // through while he is away on loan.
            GameTransferService.LoanContract(sale.Player, others.First(x => x.Id != sale.Club.Id), EGameLoan.Loan, 0);
            GameTransferService.FinishUserPlayerSellNegotiation(sale.Player, sale);
            moves.Add((sale.Player, sale.Club));

            // Buy: a player the user has on loan (PlayerScreen_LoanInPlayerControlModel: Confirm), whose club and he agree
            var finances = GameDatabaseService.User.Finances;
            // Candidates must be loanable, within the purse by the same 125 / 100 rule as Job19,
            // and open a buy negotiation in which both club and player have patience.
            var bought = GameDatabaseService.GetActivePlayerList().Where(GameTransferService.CanLoanIn).Where(x => x.CurrentValue * 125 / 100 <= finances)
                .OrderByDescending(x => x.Quality).First(x => StartBuyNegotiation(x) is { ClubPatience: > 0, PlayerPatience: > 0 });
            // He is loaned to the user's club before the purchase, and CanBuy must still allow
            // buying him while he is there.
            GameTransferService.LoanContract(bought, club, EGameLoan.Loan, 0);
            Assert.True(GameTransferService.CanBuy(bought));
            GameTransferService.FinishUserPlayerBuyNegotiation(bought, 2);
            moves.Add((bought, club));

            // Trade: the user's player and the AI club's player are both out on loan to a third club
            var aiClub = others.Last();
            // The AI club gives its cheapest loanable player and the user gives his most valuable
            // fit one, so the user hands over the higher value.
            var aiPlayer = GameDatabaseService.GetActiveContractPlayerList(aiClub, true).Where(GameTransferService.CanLoanIn).OrderBy(x => x.CurrentValue).First();
            var userPlayer = GameDatabaseService.GetActiveContractPlayerList(club, true).Where(GameTransferService.CanLoanOut).Where(x => !x.IsInjured).OrderByDescending(x => x.CurrentValue).First();
            // Both players are out on loan to the same club when the exchange runs.
            GameTransferService.LoanContract(aiPlayer, others.First(), EGameLoan.Loan, 0);
            GameTransferService.LoanContract(userPlayer, others.First(), EGameLoan.Loan, 0);
            Assert.True(GameTransferService.IsUserPlayersExchangeAcceptable([userPlayer], [], [aiPlayer], []));
            GameTransferService.UserPlayersExchange(club, [userPlayer], [], aiClub, [aiPlayer], []);
            moves.Add((userPlayer, aiClub));
            moves.Add((aiPlayer, club));

            foreach (var (player, to) in moves)
            {
                // After each move the loan is cleared and both contract club and current club name
                // the destination.
                Assert.Equal((EGameLoan.NotSet, to.Id, to.Id), (player.LoanType, player.ContractClub.Id, player.CurrentClub.Id));
                // ListedBy scans every club, so a single-element list means he stands on exactly
                // one roster, the destination's.
                Assert.Equal(new[] { to.Id }, ListedBy(player));
            }

            // The loans left expire on the next season's first day
            NewGame.RunUntil(new DateTime(season + 1, 7, 1), automatic: true);

            // After the automatic run, a player still Active with contract years left must be on
            // his current club's roster only; any other player must be on no roster.
            Assert.All(moves, x => Assert.Equal(x.Player.Type == EGamePlayer.Active && x.Player.ContractYears > 0 ? new[] { x.Player.CurrentClub.Id } : new string[0], ListedBy(x.Player)));
        }

        [Fact]
        public void Job22_APlayerSentToTheFarmClubPlaysThereUntilRecalled()
        {
            // An NHL club is taken so that GetMajorClubPair yields a minor club, which must play
            // in the AHL.
            NewGame.Start(() => GameDatabaseService.GetClubList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL)).First());
            var club = GameDatabaseService.User.Club;
            // The weakest player who can be sent down.
            var player = GameDatabaseService.GetActiveContractPlayerList(club, true).Where(GameTransferService.CanSendToFarm).OrderBy(x => x.Quality).First();
            var finances = GameDatabaseService.User.Finances;

            // PlayerScreen_ActionsMenuControlModel.SendToFarmButtonClickAction
            var minorClub = GameDatabaseService.GetMajorClubPair(player.ContractClub)?.MinorClub;
            GameTransferService.LoanContract(player, minorClub, EGameLoan.Farm, 0);

            Assert.True(minorClub.League.IsAHL);
            Assert.Equal(EGameLoan.Farm, player.LoanType);
            Assert.Equal(minorClub.Id, player.CurrentClub.Id);
            Assert.Equal(club.Id, player.ContractClub.Id);
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.Contains(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(minorClub, true).Select(x => x.Id));
            // Once on the farm he can't be sent there again.
            Assert.False(GameTransferService.CanSendToFarm(player));

            // RecallFromFarmButtonClickAction: free of charge
            Assert.True(GameTransferService.CanRecallFromFarm(player));
            // Called with false, unlike the loan recalls in Job21, and finances must stay
            // unchanged.
            GameTransferService.UnloanContract(player, false);

            Assert.Equal(EGameLoan.NotSet, player.LoanType);
            Assert.Equal(club.Id, player.CurrentClub.Id);
            Assert.Contains(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(minorClub, true).Select(x => x.Id));
            Assert.Equal(finances, GameDatabaseService.User.Finances);
        }

        [Fact]
        public void Job23_AReleasedPlayerBecomesAFreeAgentAndHisPayoutIsBooked()
        {
            NewGame.Start();
            var club = GameDatabaseService.User.Club;
            var player = GameDatabaseService.GetActiveContractPlayerList(club, true).Where(GameTransferService.CanTerminateContract).OrderBy(x => x.Quality).First();
            var finances = GameDatabaseService.User.Finances;

            // PlayerScreen_ReleasePlayerControlModel: the expenses it shows, then Confirm
            var months = club.League.Schedule == EGameLeagueSchedule.NHL ? player.ContractYears * 12 : 3;
            var expenses = player.ContractWage * months;
            GameTransferService.TerminateContract(player);

            Assert.Equal(0, player.ContractYears);
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveCurrentPlayerList(club, true).Select(x => x.Id));
            Assert.DoesNotContain(player.Id, GameDatabaseService.GetActiveContractPlayerList(club, true).Select(x => x.Id));
            Assert.Contains(player.Id, GameDatabaseService.GetFreePlayerList().Select(x => x.Id));
            // Every filter argument is null or 0 and the list is ordered by quality descending;
            // the released player must be in the result.
            Assert.Contains(player.Id, GameDatabaseService.GetActivePlayerListFiltered(100, null, null, null, null, null, null, null, null, null, 0, null, null,
                EGamePlayerOrderingPropertyOption.Quality, EGamePlayerOrderingWayOption.DESC).Select(x => x.Id));
            Assert.Equal(finances - expenses.ToRoundedNumber(), GameDatabaseService.User.Finances);
            // The release is the last entry in his transfer history.
            Assert.Equal(EGamePlayerTransferHistory.TerminateContract, GameDatabaseService.GetPlayerTransferHistory(player).Last().Type);
        }

        // The user's match as the app plays it: MatchScreenModel starts it, the toolbar's big button plays it live and closes it
        private static void PlayUserMatch(GameClubMatch match)
        {
            GameSettingsService.MatchType = EGameMatchTypeSettings.Short;
            // SilentSound's methods do nothing, so sound calls during the match have no effect.
            GameClubMatchService.Initialize(new NewGame.SilentSound());
            // A fresh GameMatchProgress goes in before BeforeClubMatch, as in Job15;
            // AfterClubMatch comes last, after which callers expect WasPlayed to be true.
            match.Progress = new GameMatchProgress();
            GameClubMatchService.BeforeClubMatch(match, match.HomeClub, match.AwayClub);
            // FullMatch is waited on synchronously, as Start does with GenerateNewSeason.
            GameClubMatchService.FullMatch(match).GetAwaiter().GetResult();
            GameClubMatchService.AfterClubMatch(match);
        }

        // A club in the middle of a league outside the NHL (loans in need it; sales and loans out need clubs around it)
        private static GameClub ClubOutsideTheNhl()
        {
            // Clubs of every non-NHL league in one list by current quality; the middle index is
            // taken, e.g. 41 clubs gives index 20.
            var clubs = GameDatabaseService.GetLeagueList().Where(x => !x.IsNHL).SelectMany(x => GameDatabaseService.GetClubList(x)).OrderBy(x => x.CurrentQuality).ToList();
            return clubs[clubs.Count / 2];
        }

        // PlayerScreen_ActionsMenu: Loan in on the best players until one's club is willing, then Confirm
        private static GamePlayer LoanIn(IEnumerable<GamePlayer> candidates)
        {
            // Best quality first; First stops at the first candidate whose club opens with
            // patience, and earlier candidates keep the negotiations started for them. First
            // throws if no candidate qualifies.
            var player = candidates.Where(GameTransferService.CanLoanIn).OrderByDescending(x => x.Quality).First(x =>
            {
                GameTransferService.StartUserPlayerLoanInNegotiation(x);
                return GameDatabaseService.GetUserPlayerLoanInNegotiation(x).ClubPatience > 0;
            });
            GameTransferService.FinishUserPlayerLoanInNegotiation(player);
            return player;
        }

        // PlayerScreen_ActionsMenu: Sell player on the user's players until a club makes an offer; the table's first offer
        private static GameUserPlayerSellNegotiation SellAPlayer()
        {
            // Select is lazy, so sell negotiations are only started up to the first player who
            // draws an offer.
            return GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true).Where(GameTransferService.CanSell).OrderByDescending(x => x.Quality)
                .Select(x => { GameTransferService.StartUserPlayerSellNegotiation(x); return GameDatabaseService.GetUserPlayerActiveSellNegotiationList(x).FirstOrDefault(); })
                .First(x => x != null);
        }

        // The clubs whose current roster lists the player
        private static List<string> ListedBy(GamePlayer player)
        {
            // Every club is scanned, so a player on two rosters appears twice in the returned
            // list.
            return GameDatabaseService.GetClubList().Where(x => GameDatabaseService.GetActiveCurrentPlayerList(x, true).Any(y => y.Id == player.Id)).Select(x => x.Id).ToList();
        }

        private static GameUserPlayerContractNegotiation StartContractNegotiation(GamePlayer player)
        {
            // Hands back the negotiation just opened, so a LINQ predicate can test its patience.
            GameTransferService.StartUserPlayerContractNegotiation(player);
            return GameDatabaseService.GetUserPlayerContractNegotiation(player);
        }

        private static GameUserPlayerBuyNegotiation StartBuyNegotiation(GamePlayer player)
        {
            // Hands back the buy negotiation just opened; callers test its ClubPatience and
            // PlayerPatience, and a refusal still returns an object.
            GameTransferService.StartUserPlayerBuyNegotiation(player);
            return GameDatabaseService.GetUserPlayerBuyNegotiation(player);
        }
    }
}
