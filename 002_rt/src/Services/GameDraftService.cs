/*
 * Manages the yearly entry draft for the league looked up with the NHL schedule: creating picks,
 * ordering them, assigning players to picks, signing drafted players and sending weaker players to
 * farm clubs. A pick belongs to an original club, whose standings decide its position, and to a
 * current club, which uses it. SetDraftPicksPosition has to run before any routine that orders
 * picks by Position. The draft routines set DraftClub on each chosen player so later choices skip
 * them, then delete the used picks. SignDraftedPlayers and SplitDraftedPlayers work on players who
 * already carry DraftClub, or on club rosters.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameDraftService
    {
        /// <summary>
        /// Gives the birth year of players eligible for this season's draft: the current season
        /// year minus 20.
        /// </summary>
        public static int GetDraftYear()
        {
            return GameDatabaseService.Constants.CurrentSeasonYear - 20;
        }

        /// <summary>
        /// Makes sure every NHL club owns seven rounds of its own picks for the current season and
        /// the next two. Only missing combinations of year, original club and round are inserted,
        /// so repeated calls add only the newest season. Position is left for
        /// SetDraftPicksPosition.
        /// </summary>
        public static void GenerateDraftPicks()
        {
            var league = GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL);
            var draftPickList = new List<GameDraftPick>();
            var clubList = GameDatabaseService.GetClubList(league);
            var currentDraftPickList = GameDatabaseService.GetDraftPickList();

            foreach (var club in clubList)
            {
                for (var yearOffset = 0; yearOffset < 3; yearOffset++)
                {
                    var year = GameDatabaseService.Constants.CurrentSeasonYear + yearOffset;
                    // Round is stored 1-based, so roundIndex 0 to 6 becomes rounds 1 to 7.
                    for (var roundIndex = 0; roundIndex < 7; roundIndex++)
                    {
                        var round = roundIndex + 1;
                        if (!currentDraftPickList.Any(x => x.SeasonYear == year && x.OriginalClub.Id == club.Id && x.Round == round))
                        {
                            draftPickList.Add(new GameDraftPick
                            {
                                SeasonYear = year,
                                Round = round,
                                OriginalClub = club,
                                CurrentClub = club
                            });
                        }
                    }
                }
            }

            GameDatabaseService.InsertDraftPickList(draftPickList);
        }
        /// <summary>
        /// Numbers the current season's picks across all seven rounds, using the club order
        /// returned by OrderStatistics. The flags passed to OrderStatistics decide that order.
        /// </summary>
        public static void SetDraftPicksPosition()
        {
            var eligibleClubList = GameClubStatisticsService.OrderStatistics(
                GameDatabaseService.GetClubStatisticsList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL),
                GameDatabaseService.Constants.CurrentSeasonYear),
                false,
                false,
                false,
                true,
                false)
                .Select(x => x.Club)
                .ToList();

            for (var round = 0; round < 7; round++)
            {
                // Each eligible club must own an original pick in every round, or First below
                // throws.
                var draftList = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear, round + 1);

                // Exit if there are no picks to set up or the draft has begun.
                if (draftList.Count == 0 || (GameDatabaseService.Constants.IsDraftDay && !draftList.Any(x => x.Position == 0)))
                {
                    // This leaves the whole method, so the remaining rounds are not numbered
                    // either.
                    return;
                }

                var position = 1;
                foreach (var club in eligibleClubList)
                {
                    // Picks are matched by OriginalClub, so a traded pick keeps the slot earned by
                    // the club that gave it up. Example with 32 clubs: round index 1 and the third
                    // club give 1 * 32 + 3 = 35.
                    draftList.First(x => x.OriginalClub.Id == club.Id).Position = (round * eligibleClubList.Count) + position;

                    position++;
                }
            }
        }

        /// <summary>
        /// Rounds 1 to 4 give 93, 83, 73 and 63, falling by 10 each round. Round 5 and later give a
        /// flat 50.
        /// </summary>
        public static int GetDraftPickQuality(GameDraftPick draftPick)
        {
            if (draftPick.Round >= 5)
            {
                return 50;
            }

            return 93 - ((draftPick.Round - 1) * 10);
        }

        public static void DraftPlayer(GameDraftPick draftPick, GamePlayer player)
        {
            player.Type = EGamePlayer.Active;
            // A player still under contract keeps his club here. SignDraftedPlayers later buys him
            // out through its transfer branch.
            player.ContractClub = player.IsContractExpired ? draftPick.CurrentClub : player.ContractClub;

            player.DraftClub = draftPick.CurrentClub;
            // A nonzero DraftSeasonYear keeps the player out of later draft pools, which require
            // 0.
            player.DraftSeasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
            player.DraftRound = draftPick.Round;
            player.DraftPosition = draftPick.Position;
            if (draftPick.Round == 1 && draftPick.Position == 1)
            {
                GameDatabaseService.InsertUserMessage(EGameUserMessageType.FirstDraftPick, "message-first_draft_pick", new string[] { $"{player.Id}", $"{player.DraftClub.Id}" });
            }
        }
        /// <summary>
        /// Runs the whole draft at once, unless the user manages an NHL club outside automatic
        /// mode.
        /// </summary>
        public static void AutomaticDraft()
        {
            if (GameDatabaseService.User.Club.League.IsNHL && !GameSettingsService.AutomaticMode)
            {
                return;
            }

            SetDraftPicksPosition();

            var currentDraftOrderList = new List<GameDraftPick>();
            var draftYear = GetDraftYear();
            // The pool holds players born in the draft year who have never been drafted and have
            // no NHL contract. Its DraftScore ordering is overridden by the Quality ordering used
            // per pick.
            var playerList = GameDatabaseService.GetActiveOrPassiveDraftPlayerList()
                .Where(x => x.BirthDate.Year == draftYear)
                .Where(x => x.DraftSeasonYear == 0)
                .Where(x => x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)
                .OrderByDescending(x => x.DraftScore)
                .ToList();

            var draftPickList = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear).OrderBy(x => x.Position).ToList();

            foreach (var draftPick in draftPickList)
            {
                // DraftPlayer sets DraftClub, so each pick takes the best Quality player not yet
                // chosen. First throws if the pool runs out before the picks do.
                var player = playerList.Where(x => x.DraftClub == null).OrderByDescending(x => x.Quality).First();

                DraftPlayer(draftPick, player);

                currentDraftOrderList.Add(draftPick);
            }

            // The used picks are deleted only after every player has been assigned.
            GameDatabaseService.DeleteDraftPickList(currentDraftOrderList);
        }
        public static void ManualUserDraft(GamePlayer player)
        {
            // The user's club uses its earliest remaining pick by Position, whoever originally
            // owned that pick.
            var draftPick = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear, GameDatabaseService.User.Club).OrderBy(x => x.Position).First();

            DraftPlayer(draftPick, player);

            GameDatabaseService.DeleteDraftPick(draftPick);
        }
        /// <summary>
        /// Makes one computer selection with the pick returned first. It stops when no pick is left
        /// or the user's club holds that pick.
        /// </summary>
        public static void ManualComputerDraftOne()
        {
            var draftYear = GetDraftYear();
            var playerList = GameDatabaseService.GetActiveOrPassiveDraftPlayerList()
                .Where(x => x.BirthDate.Year == draftYear)
                .Where(x => x.DraftSeasonYear == 0)
                .Where(x => x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)
                .OrderByDescending(x => x.DraftScore)
                .ToList();
            var draftPick = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear).FirstOrDefault();

            if (draftPick == null || draftPick.CurrentClub.IsUserClub)
            {
                return;
            }

            var freePlayerList = playerList.Where(x => x.DraftClub == null).OrderByDescending(x => x.DraftScore).ToList();
            // The upper bound passed is one below the number of candidates, capped at five. With
            // plenty of players it is 4; with three left it is 2. This adds some randomness among
            // the top prospects by DraftScore.
            var index = GameRandomService.Random(0, Math.Min(5, freePlayerList.Count) - 1);
            var player = freePlayerList[index];

            DraftPlayer(draftPick, player);

            GameDatabaseService.DeleteDraftPick(draftPick);
        }
        /// <summary>
        /// Runs computer picks in the returned order until the user's club holds the next pick or
        /// none remain. Each pick takes the best Quality player not yet chosen.
        /// </summary>
        public static void ManualComputerDraftMore()
        {
            var currentDraftOrderList = new List<GameDraftPick>();
            // Same birth year as GetDraftYear.
            var draftYear = GameDatabaseService.Constants.CurrentSeasonYear - 20;
            var playerList = GameDatabaseService.GetActiveOrPassiveDraftPlayerList()
                .Where(x => x.BirthDate.Year == draftYear)
                .Where(x => x.DraftSeasonYear == 0)
                .Where(x => x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)
                .OrderByDescending(x => x.Quality)
                .ToList();

            var draftPickList = GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear);
            var index = 0;
            var draftPick = draftPickList.Count > 0 ? draftPickList[index] : null;

            while (draftPick != null && !draftPick.CurrentClub.IsUserClub)
            {
                var player = playerList.Where(x => x.DraftClub == null).OrderByDescending(x => x.Quality).First();

                DraftPlayer(draftPick, player);

                currentDraftOrderList.Add(draftPick);

                index++;
                draftPick = index < draftPickList.Count ? draftPickList[index] : null;
            }

            // Only the picks walked through are removed, so the user's pick and everything after
            // it remain.
            GameDatabaseService.DeleteDraftPickList(currentDraftOrderList);
        }
        /// <summary>
        /// Gives rookie contracts to drafted players whose rights are held and who are not yet
        /// signed. The user's own draftees are skipped unless automatic mode is on.
        /// </summary>
        public static void SignDraftedPlayers()
        {
            var draftedPlayerList = GameDatabaseService.GetActivePlayerList()
                .Where(x => x.DraftClub != null)
                .Where(x => x.RightsOwnerClub != null)
                .Where(x => !x.RookieContractSigned)
                .ToList();

            foreach (var player in draftedPlayerList)
            {
                if (player.DraftClub.IsUserClub && !GameSettingsService.AutomaticMode)
                {
                    continue;
                }

                var majorClubPair = GameDatabaseService.GetMajorClubPair(player.DraftClub);
                var minorClub = majorClubPair?.MinorClub;

                // First-rounders are always signed. Later rounds are signed only when the player's
                // quality beats the current quality of the club's paired minor club; with no pair,
                // they are not signed.
                if (player.DraftRound == 1 || (minorClub != null && player.Quality > minorClub.CurrentQuality))
                {
                    var wage = GameFinancesService.GetRookiePlayerWage(player.DraftClub);
                    var contractLength = GameTransferService.GetContractLengthBasedOnPotental(player);

                    // If the player is still under contract elsewhere, the draft club buys him at
                    // his CurrentValue and the sale is recorded as a BuySell transfer.
                    if (!player.IsContractExpired)
                    {
                        // The former club is captured before ContractClub is overwritten. It is
                        // needed for the finance, message and cache updates below.
                        var formerClub = player.ContractClub;
                        var formerClubCurrentValue = player.CurrentValue;

                        GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
                        {
                            Date = GameDatabaseService.Constants.CurrentDate,
                            Type = EGamePlayerTransferHistory.BuySell,
                            Player = player,
                            Club = player.DraftClub,
                            Money = formerClubCurrentValue
                        });

                        player.ContractClub = player.DraftClub;
                        player.ContractWage = wage;
                        player.ContractYears = contractLength;
                        player.RookieContractSigned = true;

                        if (formerClub.IsUserClub)
                        {
                            // Only the seller's side is booked here, and only when the seller is
                            // the user's club.
                            GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.TransfersPlus, formerClubCurrentValue);
                        }

                        if (formerClub.League.IsUserLeague)
                        {
                            GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerSigned, "message-player_signed", new string[] { $"{player.Id}", $"{player.DraftClub.Id}", $"{contractLength}", $"{wage}" });
                        }

                        GamePlayerStatisticsService.CreateEmptyStatistics(player);
                        // Moves the player from the former club's cached roster to the draft
                        // club's, so roster lookups see the change.
                        GameDatabaseService.DoCacheContractClubToActivePlayerList(player, formerClub, player.DraftClub);
                    }
                    else
                    {
                        GameTransferService.SignContract(player, player.DraftClub, contractLength, wage);
                    }
                }
            }
        }

        /// <summary>
        /// For every NHL club, sends players well below the club's current quality to its paired
        /// minor club on a farm loan. Clubs without a pair keep their players.
        /// </summary>
        public static void SplitDraftedPlayers()
        {
            var clubList = GameDatabaseService.GetClubList(GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL));

            foreach (var club in clubList)
            {
                var majorPlayerList = GameDatabaseService.GetActiveContractPlayerList(club, true);

                // Check every player.
                foreach (var player in majorPlayerList)
                {
                    if (player.ContractClub.IsUserClub && !GameSettingsService.AutomaticMode)
                    {
                        continue;
                    }

                    // If quality is more than 10 points below the club's quality, move the player to the minor team.
                    if (player.Quality < club.CurrentQuality - 10)
                    {
                        var minorClub = GameDatabaseService.GetMajorClubPair(player.ContractClub)?.MinorClub;

                        if (minorClub != null)
                        {
                            GameTransferService.LoanContract(player, minorClub, EGameLoan.Farm, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Swaps only CurrentClub between the two lists. OriginalClub is unchanged, so each pick's
        /// position still follows its original club's standings. The lists are not checked against
        /// the clubs passed in.
        /// </summary>
        public static void ExchangeDraftPicks(GameClub club1, List<GameDraftPick> draftPickList1, GameClub club2, List<GameDraftPick> draftPickList2)
        {
            foreach (var draftPick in draftPickList1)
            {
                draftPick.CurrentClub = club2;
            }

            foreach (var draftPick in draftPickList2)
            {
                draftPick.CurrentClub = club1;
            }
        }
    }
}
