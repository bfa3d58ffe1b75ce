using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    /// <summary>
    /// Stateless rules and actions for contracts, loans, transfers and negotiations. All game state
    /// is read and written through GameDatabaseService, and every action keeps the club player
    /// caches in step through the DoCache calls.
    /// </summary>
    public static class GameTransferService
    {
        #region Can own logic

        /// <summary>
        /// Verifies if a player can have a contract signed with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanSignContract(GamePlayer player)
        {
            // No transfer action is offered while the user's club has a match in progress on the
            // current date. Every Can* check starts with this.
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                // A player still under contract goes through extension or purchase, not signing.
                if (player.ContractYears > 0)
                {
                    return false;
                }

                // In the NHL, only the rights owner can sign a draft player. A player without a
                // rights owner can be signed only if born before the current draft year.
                if (GameDatabaseService.User.Club.League.IsNHL)
                {
                    // Only NHL club has rights to the draft player or undraftable player can have a contract in NHL.
                    return (player.RightsOwnerClub?.IsUserClub ?? false) || ((player.RightsOwnerClub == null) && player.BirthDate.Year < GameDraftService.GetDraftYear());
                }
                else
                {
                    return true;
                }
            }
            else if (player.Type == EGamePlayer.PassiveUserClub)
            {
                // Passive user-club players skip the transfer deadline check.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can have a contract extended with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanExtendContract(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            // Passive user-club players cannot be extended even when they have contract years
            // left.
            if (!(player.Type == EGamePlayer.Active && player.ContractClub.IsUserClub))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if a player can be loaned with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanSendToFarm(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (!player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                // A farm needs a minor club paired with the contract club. Unlike a loan, a farm
                // move has no transfer deadline check.
                if (GameDatabaseService.GetMajorClubPair(player.ContractClub)?.MinorClub == null)
                {
                    return false;
                }

                return player.LoanType == EGameLoan.NotSet;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be recalled from farm with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanRecallFromFarm(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (!player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                return player.LoanType == EGameLoan.Farm;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be bought by user's club with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanBuy(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                if (GameDatabaseService.User.Club.League.IsNHL)
                {
                    // Only NHL club has rights to the draft player or undraftable player can have a contract in NHL.
                    return (player.RightsOwnerClub?.IsUserClub ?? false) || ((player.RightsOwnerClub == null) && player.BirthDate.Year < GameDraftService.GetDraftYear());
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be sold with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanSell(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (!player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                // This returns false only when both the user's league and the player's contract
                // league are NHL.
                return GameDatabaseService.User.Club.League.IsNHL == false || player.ContractClub.League.IsNHL == false;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be loaned in by user's club with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanLoanIn(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                // A user's NHL club never loans players in.
                if (GameDatabaseService.User.Club.League.IsNHL)
                {
                    return false;
                }

                return player.LoanType == EGameLoan.NotSet;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be loaned by user's club with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanLoanOut(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (!player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                return player.LoanType == EGameLoan.NotSet;
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can be recalled from loan with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanRecallFromLoan(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League))
                {
                    return false;
                }

                // Either end of the loan may be the user's club.
                return player.LoanType == EGameLoan.Loan && (player.CurrentClub.IsUserClub || player.ContractClub.IsUserClub);
            }

            return false;
        }

        /// <summary>
        /// Verifies if a player can have a contract terminated with user's attention.
        /// </summary>
        /// <param name="player">Player for verification.</param>
        public static bool CanTerminateContract(GamePlayer player)
        {
            if (GameDatabaseService.IsUserClubMatchForCurrentDateInProgress())
            {
                return false;
            }

            if (player.ContractYears <= 0)
            {
                return false;
            }

            if (!player.ContractClub.IsUserClub)
            {
                return false;
            }

            if (player.Type == EGamePlayer.Active)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Can own helper methods

        /// <summary>
        /// Gets the length for player's contract.
        /// </summary>
        /// <param name="player">Player to check. The potential filed is required.</param>
        public static int GetContractLengthBasedOnPotental(GamePlayer player)
        {
            // Listed grades map to 3 or 2 years. Any value not listed falls to 1.
            switch (player.Potential)
            {
                case EGamePlayerPotential.F:
                case EGamePlayerPotential.EF:
                case EGamePlayerPotential.E:
                case EGamePlayerPotential.DE:
                case EGamePlayerPotential.D:
                case EGamePlayerPotential.CD:
                    return 3;
                case EGamePlayerPotential.C:
                case EGamePlayerPotential.BC:
                case EGamePlayerPotential.B:
                case EGamePlayerPotential.AB:
                case EGamePlayerPotential.A:
                    return 2;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Gets expiring contracts count for club.
        /// </summary>
        /// <param name="club">The club to check.</param>
        public static double GetExpiringContractsCount(GameClub club)
        {
            // Only contracts with exactly one year left are counted.
            return GameDatabaseService.GetActiveContractPlayerList(club, true).Count(x => x.ContractYears == 1);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Extends contract for player. It covers also the statistics record inserting part. It does not cover the case where player wage should depends on that statistics record.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player whiches contract will be extended.</param>
        /// <param name="years">Length of the extending.</param>
        /// <param name="wage">Wage for contract.</param>
        public static void ExtendContract(GamePlayer player, int years, int wage, DateTime? date = null)
        {
            // History is written before the fields change, and Years records the added length, not
            // the new total.
            GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
            {
                Date = date ?? GameDatabaseService.Constants.CurrentDate,
                Type = EGamePlayerTransferHistory.ExtendContract,
                Player = player,
                Club = player.ContractClub,
                Money = wage,
                Years = years
            });

            player.ContractWage = wage;
            // Years are added to what remains, so 1 left plus 2 gives 3. The wage is replaced, not
            // added.
            player.ContractYears += years;
        }

        /// <summary>
        /// Signs contract for player. It covers also the statistics record inserting part. It does not cover the case where player wage should depends on that statistics record.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player whiches contract will be signed.</param>
        /// <param name="club">Club which will have a power over contract.</param>
        /// <param name="years">Length of the signing.</param>
        /// <param name="wage">Wage for contract.</param>
        public static void SignContract(GamePlayer player, GameClub club, int years, int wage)
        {
            // A message is only sent when a computer club in the user's league signs a player.
            if (!club.IsUserClub && club.League.IsUserLeague)
            {
                GameDatabaseService.InsertUserMessage(
                    EGameUserMessageType.PlayerSigned,
                    "message-player_signed",
                    $"{player.Id}",
                    $"{club.Id}",
                    $"{years}",
                    $"{wage}");
            }

            GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
            {
                Date = GameDatabaseService.Constants.CurrentDate,
                Type = EGamePlayerTransferHistory.SignContract,
                Player = player,
                Club = club,
                Money = wage,
                Years = years
            });

            // This must run before Type is set to Active below, because it reads the passive type.
            // Quality is rebuilt from the club's CurrentQuality minus the integer value of
            // Potential. A club at 70 with a potential value of 4 gives 66.
            if (player.Type == EGamePlayer.PassiveUserClub)
            {
                player.Quality = player.CurrentClub.CurrentQuality - (int)player.Potential;
            }

            player.Type = EGamePlayer.Active;
            player.ContractClub = club;
            player.ContractYears = years;
            player.ContractWage = wage;
            // The flag is sticky: any NHL signing sets it, and no line here ever clears it. Once
            // it is set, the rookie-wage branches in the negotiations no longer apply.
            player.RookieContractSigned = player.RookieContractSigned || club.League.IsNHL;
            player.ClubIsInMatchSquad = false;
            player.ClubFormationIndex = 0;
            player.ClubIsAvailableForPP = false;
            player.ClubIsAvailableForPK = false;
            player.ClubIsAvailableForSO = false;
            // A player the user signs is locked for 3 months against new user negotiations.
            if (club.IsUserClub)
            {
                player.UserLockdown = GameDatabaseService.Constants.CurrentDate.AddMonths(3);
            }

            GamePlayerStatisticsService.CreateEmptyStatistics(player);

            // null is passed as the previous contract club because the player had no active
            // contract.
            GameDatabaseService.DoCacheContractClubToActivePlayerList(player, null, player.CurrentClub);
        }

        /// <summary>
        /// Loans contract for player. It covers also the statistics record inserting part. It does not cover the case where player wage should depends on that statistics record.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player whiches contract will be loaned.</param>
        /// <param name="club">Club which will have a temporary power over contract.</param>
        /// <param name="loanType">Type of loan.</param>
        /// <param name="wage">Wage for contract.</param>
        public static void LoanContract(GamePlayer player, GameClub club, EGameLoan loanType, int wage)
        {
            // Loans never stack. An already loaned or farmed player is left unchanged, with no
            // history recorded.
            if (player.LoanType != EGameLoan.NotSet)
            {
                return;
            }

            if (!player.CurrentClub.IsUserClub && !club.IsUserClub)
            {
                if (player.CurrentClub.League.IsUserLeague || club.League.IsUserLeague)
                {
                    // Farm moves produce no message, only loans do.
                    if (loanType == EGameLoan.Loan)
                    {
                        GameDatabaseService.InsertUserMessage(
                            EGameUserMessageType.PlayerLoaned,
                            "message-player_loaned",
                            $"{player.Id}",
                            $"{player.CurrentClub.Id}",
                            $"{club.Id}");
                    }
                }
            }

            GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
            {
                Date = GameDatabaseService.Constants.CurrentDate,
                Type = loanType == EGameLoan.Loan ? EGamePlayerTransferHistory.SendToLoan : EGamePlayerTransferHistory.SendToFarm,
                Player = player,
                Club = club
            });

            player.LoanClub = club;
            player.LoanType = loanType;
            player.LoanWage = wage;
            player.ClubIsInMatchSquad = false;
            player.ClubFormationIndex = 0;
            player.ClubIsAvailableForPP = false;
            player.ClubIsAvailableForPK = false;
            player.ClubIsAvailableForSO = false;
            // Negative form is reset to 0, and positive form is kept.
            player.Form = Math.Max(player.Form, 0);

            GamePlayerStatisticsService.CreateEmptyStatistics(player);

            GameDatabaseService.DoCacheCurrentClubToActivePlayerList(player, player.ContractClub, player.CurrentClub);
        }

        /// <summary>
        /// Unloans contract for player. It covers also the statistics record removing part. It does not cover the case where player wage should depends on that statistics record.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player whiches contract will be unloaned.</param>
        /// <param name="payForUnloan">Determines whether the club should pay for the unloaning if it is user's club.</param>
        public static void UnloanContract(GamePlayer player, bool payForUnloan = false)
        {
            if (player.LoanType == EGameLoan.NotSet)
            {
                return;
            }

            // History is recorded before the loan fields are cleared, because its Type and Club
            // read the loan state.
            GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
            {
                Date = GameDatabaseService.Constants.CurrentDate,
                Type = player.LoanType == EGameLoan.Loan ? EGamePlayerTransferHistory.RecallFromLoan : EGamePlayerTransferHistory.RecallFromFarm,
                Player = player,
                Club = player.CurrentClub
            });

            // Paying to end a loan costs 3 months of contract wage, so a wage of 1000 gives 3000.
            // This only applies to the user's players and when asked.
            if (player.ContractClub.IsUserClub && payForUnloan)
            {
                int months = 3;
                int wages = player.ContractWage * months;
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.TransfersMinus, -1 * wages);
            }

            // The loan club is kept so the cache can move the player away from it after LoanClub
            // is cleared.
            var oldLoanClub = player.LoanClub;
            player.LoanClub = null;
            player.LoanType = EGameLoan.NotSet;
            player.LoanWage = 0;
            player.ClubIsInMatchSquad = false;
            player.ClubFormationIndex = 0;
            player.ClubIsAvailableForPP = false;
            player.ClubIsAvailableForPK = false;
            player.ClubIsAvailableForSO = false;

            GameDatabaseService.DoCacheCurrentClubToActivePlayerList(player, oldLoanClub, player.ContractClub);
        }

        /// <summary>
        /// Terminates contract for player.It covers also the statistics record removing part. It does not cover the case where player wage should depends on that statistics record.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player whiches contract will be terminated.</param>
        public static void TerminateContract(GamePlayer player)
        {
            if (player.ContractClub.IsUserClub)
            {
                // Compensation is calculated before ContractYears is zeroed below. In a league on
                // the NHL schedule, the user pays every remaining month. Elsewhere the user pays a
                // flat 3 months. For a wage of 2000 with 2 years left, that is 48000 on the NHL
                // schedule and 6000 otherwise.
                var months = player.ContractClub.League.Schedule == EGameLeagueSchedule.NHL ? player.ContractYears * 12 : 3;
                var wages = player.ContractWage * months;
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.TransfersMinus, -1 * wages);
            }

            if (!player.CurrentClub.IsUserClub && player.CurrentClub.League.IsUserLeague)
            {
                GameDatabaseService.InsertUserMessage(
                    EGameUserMessageType.PlayerFired,
                    "message-player_fired",
                    $"{player.Id}",
                    $"{player.CurrentClub.Id}");
            }

            GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
            {
                Date = GameDatabaseService.Constants.CurrentDate,
                Type = EGamePlayerTransferHistory.TerminateContract,
                Player = player,
                Club = player.ContractClub
            });

            player.ContractYears = 0;
            player.ContractWage = 0;
            // This runs after ContractYears is zeroed but before the loan fields are cleared, so
            // the current-club cache entry is removed while the loan state is still in place. The
            // contract-club entry is removed at the end. ExpireContractForAll uses the same order.
            GameDatabaseService.DoCacheCurrentClubToActivePlayerList(player, player.CurrentClub, player.ContractClub);
            player.LoanClub = null;
            player.LoanType = EGameLoan.NotSet;
            player.LoanWage = 0;
            player.ClubIsInMatchSquad = false;
            player.ClubFormationIndex = 0;
            player.ClubIsAvailableForPP = false;
            player.ClubIsAvailableForPK = false;
            player.ClubIsAvailableForSO = false;
            player.Form = 0;
            // ContractClub is not cleared, so this still refers to the club that released the
            // player. The lockdown later forces patience to 0 in
            // StartUserPlayerContractNegotiation and suppresses sell offers.
            if (player.ContractClub.IsUserClub)
            {
                player.UserLockdown = GameDatabaseService.Constants.CurrentDate.AddMonths(3);
            }

            GameDatabaseService.DoCacheContractClubToActivePlayerList(player, player.ContractClub, null);
        }

        /// <summary>
        /// Exchanges contract for player.
        /// </summary>
        /// <remarks>The player and club VALIDATIONS are applied here!</remarks>
        /// <param name="club1">First club which is going to have a power over contract.</param>
        /// <param name="player1">First player whiches contract will be exchanged.</param>
        /// <param name="club2">Second club which is going to have a power over contract.</param>
        /// <param name="player2">Second player whiches contract will be exchanged.</param>
        public static void ExchangeContracts(GameClub club1, GamePlayer player1, GameClub club2, GamePlayer player2)
        {
            ExchangeContracts(club1, new List<GamePlayer> { player1 }, club2, new List<GamePlayer> { player2 });
        }

        /// <summary>
        /// Exchanges contract for player.
        /// </summary>
        /// <remarks>The player and club VALIDATIONS are applied here!</remarks>
        /// <param name="club1">First club which is going to have a power over contract.</param>
        /// <param name="playerList1">First player list whiches contract will be exchanged.</param>
        /// <param name="club2">Second club which is going to have a power over contract.</param>
        /// <param name="playerList2">Second player list whiches contract will be exchanged.</param>
        public static void ExchangeContracts(GameClub club1, List<GamePlayer> playerList1, GameClub club2, List<GamePlayer> playerList2)
        {
            // Players from playerList1 go to club2, and players from playerList2 go to club1. The
            // cache update assumes each player was held by the club on their side. ContractYears
            // and ContractWage carry over unchanged. An empty list simply skips its loop.
            foreach (GamePlayer player in playerList1)
            {
                // Loans are ended first and without payment, while ContractClub is still the old
                // club. UnloanContract moves the cache to ContractClub, so it must see the old
                // club.
                if (player.LoanType != EGameLoan.NotSet)
                {
                    UnloanContract(player);
                }

                player.ContractClub = club2;
                player.ClubIsInMatchSquad = false;
                player.ClubFormationIndex = 0;
                player.ClubIsAvailableForPP = false;
                player.ClubIsAvailableForPK = false;
                player.ClubIsAvailableForSO = false;
                player.Form = Math.Max(player.Form, 0);

                // Only deals between two computer clubs are reported, and only when one of them is
                // in the user's league.
                if (!club1.IsUserClub && !club2.IsUserClub)
                {
                    if (club1.League.IsUserLeague || club2.League.IsUserLeague)
                    {
                        GameDatabaseService.InsertUserMessage(
                            EGameUserMessageType.PlayerExchanged,
                            "message-player_exchanged",
                            $"{player.Id}",
                            $"{club1.Id}",
                            $"{club2.Id}");
                    }
                }

                GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
                {
                    Date = GameDatabaseService.Constants.CurrentDate,
                    Type = EGamePlayerTransferHistory.Exchange,
                    Player = player,
                    Club = club2
                });

                GamePlayerStatisticsService.CreateEmptyStatistics(player);

                GameDatabaseService.DoCacheContractClubToActivePlayerList(player, club1, club2);
            }

            foreach (GamePlayer player in playerList2)
            {
                if (player.LoanType != EGameLoan.NotSet)
                {
                    UnloanContract(player);
                }

                player.ContractClub = club1;
                player.ClubIsInMatchSquad = false;
                player.ClubFormationIndex = 0;
                player.ClubIsAvailableForPP = false;
                player.ClubIsAvailableForPK = false;
                player.ClubIsAvailableForSO = false;
                player.Form = Math.Max(player.Form, 0);

                if (!club1.IsUserClub && !club2.IsUserClub)
                {
                    if (club1.League.IsUserLeague || club2.League.IsUserLeague)
                    {
                        GameDatabaseService.InsertUserMessage(
                            EGameUserMessageType.PlayerExchanged,
                            "message-player_exchanged",
                            $"{player.Id}",
                            $"{club2.Id}",
                            $"{club1.Id}");
                    }
                }

                GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
                {
                    Date = GameDatabaseService.Constants.CurrentDate,
                    Type = EGamePlayerTransferHistory.Exchange,
                    Player = player,
                    Club = club1
                });

                GamePlayerStatisticsService.CreateEmptyStatistics(player);

                GameDatabaseService.DoCacheContractClubToActivePlayerList(player, club2, club1);
            }
        }

        /// <summary>
        /// Expires contract for all players.
        /// </summary>
        public static void ExpireContractForAll()
        {
            foreach (var player in GameDatabaseService.GetActivePlayerList())
            {
                player.ContractYears -= 1;
                // Reaching 0 ends the contract: the wage and any loan are cleared, and the player
                // leaves both caches.
                if (player.ContractYears == 0)
                {
                    player.ContractWage = 0;
                    GameDatabaseService.DoCacheCurrentClubToActivePlayerList(player, player.CurrentClub, player.ContractClub);
                    player.LoanClub = null;
                    player.LoanType = EGameLoan.NotSet;
                    player.LoanWage = 0;
                    player.ClubIsInMatchSquad = false;
                    player.ClubFormationIndex = 0;
                    player.ClubIsAvailableForPP = false;
                    player.ClubIsAvailableForPK = false;
                    player.ClubIsAvailableForSO = false;

                    GameDatabaseService.DoCacheContractClubToActivePlayerList(player, player.ContractClub, null);
                }
            }

            foreach (var player in GameDatabaseService.GetPassiveUserClubPlayerList())
            {
                // Passive user-club players only count down, and nothing else is reset for them.
                player.ContractYears -= 1;
            }
        }

        /// <summary>
        /// Expires loan for all players.
        /// </summary>
        public static void ExpireLoanForAll()
        {
            foreach (var player in GameDatabaseService.GetActivePlayerList())
            {
                // && binds tighter than ||. Loans end only on the season's first day. Farm
                // assignments end on the season's first day, or on the contract league's
                // transfer-deadline day when Form is at least 3.
                if ((player.LoanType == EGameLoan.Loan && GameDatabaseService.Constants.IsSeasonFirstDay) ||
                    (player.LoanType == EGameLoan.Farm &&
                        (GameDatabaseService.Constants.CurrentDate == GameLeagueService.GetTransferDeadline(GameDatabaseService.GetLeague(player.ContractClub.League.Id)) && player.Form >= 3 ||
                        (GameDatabaseService.Constants.IsSeasonFirstDay ))))
                {
                    // The user's own farm assignments are left in place unless automatic mode is
                    // on. The user's loans are still recalled. UnloanContract is called without
                    // payment.
                    if (!(player.LoanType == EGameLoan.Farm && player.ContractClub.IsUserClub && !GameSettingsService.AutomaticMode))
                    {
                        UnloanContract(player);
                    }
                }
            }
        }

        #endregion

        #region Multi interactions

        /// <summary>
        /// Starts contract negotiation between user and player.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for contract negotiation.</param>
        public static void StartUserPlayerContractNegotiation(GamePlayer player)
        {
            var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(player);
            if (negotiation != null)
            {
                return;
            }

            // A passive user-club player always starts at 100. Anyone else gets 25..75 only with
            // at most one contract year left and Quality at most 10 above the user club's
            // CurrentQuality, for example 70 against a club at 60. Otherwise patience is 0 and the
            // player will not sign.
            int playerPatience = player.Type == EGamePlayer.PassiveUserClub ? 100 : player.ContractYears <= 1 && player.Quality <= GameDatabaseService.User.Club.CurrentQuality + 10 ? GameRandomService.Random(25, 75) : 0;
            var optimalWage = GameFinancesService.GetOptimalPlayerWage(player, GameDatabaseService.User.Club);
            // The asking wage is the optimal wage plus 10..25 percent of it.
            int wage = optimalWage + GameRandomService.Random(10, 25).PercentsToValue(optimalWage);

            // The lockdown overrides the patience chosen above, including the 100 given to passive
            // players.
            if (player.UserLockdown >= GameDatabaseService.Constants.CurrentDate)
            {
                playerPatience = 0;
            }

            if (player.Type == EGamePlayer.PassiveUserClub)
            {
                // Passive players ask for half of the marked-up wage.
                wage = wage / 2;
            }

            // For an unsigned NHL draft player, the fixed rookie wage of the rights owner replaces
            // both the markup and the halving above. The same condition sets IsRookieContract
            // below.
            if (GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned)
            {
                wage = GameFinancesService.GetRookiePlayerWage(player.RightsOwnerClub);
            }

            GameDatabaseService.InsertUserPlayerContractNegotiation(new GameUserPlayerContractNegotiation
            {
                ExpirationDate = GameDatabaseService.Constants.CurrentDate.AddMonths(3),
                Player = player,
                PlayerPatience = playerPatience,
                Years = 1,
                Wage = wage,
                CurrentWage = wage,
                IsRookieContract = GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned
            });
        }

        /// <summary>
        /// Negotiates contract between user and player.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for contract negotiation.</param>
        /// <param name="years">Length of the contract which is currently discussed.</param>
        public static void NegotiateUserPlayerContractNegotiation(GamePlayer player, int years)
        {
            var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(player);
            // Rookie contracts cannot be negotiated, so the wage stays at the rookie level. This
            // lookup is dereferenced further down, so a negotiation must already exist.
            if (GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned)
            {
                return;
            }

            if (negotiation.PlayerPatience > 0)
            {
                // Each round takes 1..5 percent of the original Wage, not of CurrentWage, so every
                // cut is on the same scale. Patience is clamped to 0..99, so a start of 100 can
                // never reach the next round at 100 again.
                negotiation.CurrentWage -= GameRandomService.Random(1, 5).PercentsToValue(negotiation.Wage);
                negotiation.PlayerPatience = (negotiation.PlayerPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
            }
        }

        /// <summary>
        /// Finishes contract negotiation between user and player.
        /// </summary>
        /// <remarks>The player, club and player wage VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for contract negotiation.</param>
        /// <param name="years">Length of the contract which is currently discussed.</param>
        public static void FinishUserPlayerContractNegotiation(GamePlayer player, int years)
        {
            var negotiation = GameDatabaseService.GetUserPlayerContractNegotiation(player);
            if (negotiation.PlayerPatience > 0)
            {
                // A passive player, or one with no contract years left, signs a new contract. A
                // player still under contract has it extended by years instead.
                if (player.Type == EGamePlayer.PassiveUserClub || player.ContractYears <= 0)
                {
                    SignContract(player, GameDatabaseService.User.Club, years, negotiation.CurrentWageWithYearsBonus);
                }
                else
                {
                    ExtendContract(player, years, negotiation.CurrentWageWithYearsBonus);
                }

                // The negotiation is closed rather than removed. Patience 0 makes further
                // Negotiate and Finish calls do nothing, and the record still blocks
                // StartUserPlayerContractNegotiation, which returns early while one exists.
                // RemoveExpiredUserNegotiations drops it once the current date passes 1 July of
                // the following season year.
                negotiation.ExpirationDate = new DateTime(GameDatabaseService.Constants.CurrentSeasonYear + 1, 7, 1);
                negotiation.PlayerPatience = 0;
            }
        }

        /// <summary>
        /// Starts buy negotiation between user and player.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for buy negotiation.</param>
        public static void StartUserPlayerBuyNegotiation(GamePlayer player)
        {
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(player);
            if (negotiation != null)
            {
                return;
            }

            var optimalValue = player.CurrentValue;
            var optimalWage = GameFinancesService.GetOptimalPlayerWage(player, GameDatabaseService.User.Club);
            int wage = optimalWage + GameRandomService.Random(10, 25).PercentsToValue(optimalWage);
            int offer = optimalValue + GameRandomService.Random(10, 25).PercentsToValue(optimalValue);
            // The club negotiates only for a player at most 10 above the user club's quality. The
            // player's own patience is drawn separately below.
            int clubPatience = player.Quality <= GameDatabaseService.User.Club.CurrentQuality + 10 ? GameRandomService.Random(25, 100) : 0;

            if (GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned)
            {
                wage = GameFinancesService.GetRookiePlayerWage(player.RightsOwnerClub);
            }

            GameDatabaseService.InsertUserPlayerBuyNegotiation(new GameUserPlayerBuyNegotiation
            {
                ExpirationDate = GameDatabaseService.Constants.CurrentDate.AddMonths(3),
                ClubPatience = clubPatience,
                Club = player.ContractClub,
                Offer = offer,
                CurrentOffer = offer,
                PlayerPatience = GameRandomService.Random(25, 100),
                Player = player,
                Years = 1,
                Wage = wage,
                CurrentWage = wage,
                IsRookieContract = GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned
            });
        }

        /// <summary>
        /// Negotiates buy negotiation between user and player club.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for buy negotiation.</param>
        /// <param name="years">Length of the contract which is currently discussed.</param>
        public static void NegotiateUserPlayerBuyNegotiationWithClub(GamePlayer player, int years)
        {
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(player);
            // Years is stored even when patience has run out and nothing else changes.
            negotiation.Years = years;
            if (negotiation.ClubPatience > 0 && negotiation.PlayerPatience > 0)
            {
                // Unlike the contract negotiation, this cut compounds on CurrentOffer. 1000
                // reduced by 4 percent becomes 960, and the next cut is taken from 960.
                negotiation.CurrentOffer -= GameRandomService.Random(1, 5).PercentsToValue(negotiation.CurrentOffer);
                negotiation.ClubPatience = (negotiation.ClubPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
            }
        }

        /// <summary>
        /// Negotiates buy negotiation between user and player.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for buy negotiation.</param>
        /// <param name="years">Length of the contract which is currently discussed.</param>
        public static void NegotiateUserPlayerBuyNegotiationWithPlayer(GamePlayer player, int years)
        {
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(player);
            if (GameDatabaseService.User.Club.League.IsNHL && player.RightsOwnerClub != null && !player.RookieContractSigned)
            {
                return;
            }

            if (negotiation.ClubPatience > 0 && negotiation.PlayerPatience > 0)
            {
                negotiation.CurrentWage -= GameRandomService.Random(1, 5).PercentsToValue(negotiation.CurrentWage);
                negotiation.PlayerPatience = (negotiation.PlayerPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
            }
        }

        /// <summary>
        /// Finishes buy negotiation between user and player.
        /// </summary>
        /// <remarks>The player and club VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for buy negotiation.</param>
        /// <param name="years">Length of the contract which is currently discussed.</param>
        public static void FinishUserPlayerBuyNegotiation(GamePlayer player, int years)
        {
            var negotiation = GameDatabaseService.GetUserPlayerBuyNegotiation(player);
            if (negotiation.ClubPatience > 0 && negotiation.PlayerPatience > 0)
            {
                // Any loan ends without payment before the contract moves.
                if (player.LoanType != EGameLoan.NotSet)
                {
                    UnloanContract(player);
                }

                GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
                {
                    Date = GameDatabaseService.Constants.CurrentDate,
                    Type = EGamePlayerTransferHistory.BuySell,
                    Player = player,
                    Club = GameDatabaseService.User.Club,
                    Money = negotiation.CurrentOffer
                });

                player.ContractClub = GameDatabaseService.User.Club;
                // The contract length is replaced, not added to, and the wage comes from the
                // negotiated CurrentWageWithYearsBonus.
                player.ContractWage = negotiation.CurrentWageWithYearsBonus;
                player.ContractYears = years;
                player.ClubIsInMatchSquad = false;
                player.ClubFormationIndex = 0;
                player.ClubIsAvailableForPP = false;
                player.ClubIsAvailableForPK = false;
                player.ClubIsAvailableForSO = false;

                GameDatabaseService.RemoveUserPlayerBuyNegotiation(negotiation);
                // The transfer fee is booked as a negative amount under TransfersMinus.
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.TransfersMinus, -1 * negotiation.CurrentOffer);

                GamePlayerStatisticsService.CreateEmptyStatistics(player);

                // The previous club is negotiation.Club, which was stored when the negotiation
                // started. player.ContractClub cannot be used here because it was already
                // overwritten with the user's club above.
                GameDatabaseService.DoCacheContractClubToActivePlayerList(player, negotiation.Club, GameDatabaseService.User.Club);
            }
        }

        /// <summary>
        /// Starts sell negotiation between user and clubs.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for sell negotiation.</param>
        public static void StartUserPlayerSellNegotiation(GamePlayer player)
        {
            var negotiationList = GameDatabaseService.GetUserPlayerSellNegotiationList(player);
            if (negotiationList.Count > 0)
            {
                return;
            }

            var clubList = GameDatabaseService.GetClubListForPlayerTransfer(player, 3, 3);

            // The number of offers is a random 1..3 plus the rounded form, clamped to 0..11. Form
            // 4.6 with a roll of 3 gives 8. Form -2.4 with a roll of 1 gives 0. Math.Round rounds
            // halves to even, so 2.5 becomes 2.
            int negotiationInitialCounter = (GameRandomService.Random(1, 3) + (int)Math.Round(player.Form)).ToRangedNumber(0, 11);

            if (player.UserLockdown >= GameDatabaseService.Constants.CurrentDate)
            {
                negotiationInitialCounter = 0;
            }

            // Each pass draws a different club and removes it afterwards. A club with a full
            // position takes up a pass without giving an offer.
            for (int i = 0; i < negotiationInitialCounter; i++)
            {
                if (clubList.Count == 0)
                {
                    break;
                }

                int rand = GameRandomService.Random(0, clubList.Count - 1);
                var clubCandidate = clubList[rand];
                int currentClubPlayersCount = GameDatabaseService.GetActiveCurrentPlayerList(clubCandidate, player.Position, false).Count;
                int maximumClubPlayersCount = GameClubService.GetMaximumPlayersCount(player.Position);
                if (currentClubPlayersCount < maximumClubPlayersCount)
                {
                    // The asking price opens 10..25 percent below the player's CurrentValue.
                    int optimalValue = player.CurrentValue - GameRandomService.Random(10, 25).PercentsToValue(player.CurrentValue);
                    GameDatabaseService.InsertUserPlayerSellNegotiation(new GameUserPlayerSellNegotiation
                    {
                        ExpirationDate = GameDatabaseService.Constants.CurrentDate.AddMonths(3),
                        Player = player,
                        ClubPatience = GameRandomService.Random(25, 100),
                        Club = clubCandidate,
                        Offer = optimalValue,
                        CurrentOffer = optimalValue
                    });
                }

                clubList.RemoveAt(rand);
            }
        }

        /// <summary>
        /// Negotiates sell negotiation between user and clubs.
        /// </summary>
        /// <remarks>The negotiation and player VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for sell negotiation. It is required only for validation. It is ableness to use a negotiation.Player.</param>
        /// <param name="negotiation">Primary negotiation for validations.</param>
        public static void NegotiateUserPlayerSellNegotiation(GamePlayer player, GameUserPlayerSellNegotiation negotiation)
        {
            if (negotiation.ClubPatience > 0)
            {
                // The raise is 1..5 percent of the first Offer, so steps do not compound.
                negotiation.CurrentOffer += GameRandomService.Random(1, 5).PercentsToValue(negotiation.Offer);
                negotiation.ClubPatience = (negotiation.ClubPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
            }
        }

        /// <summary>
        /// Finishes sell negotiation between user and clubs.
        /// </summary>
        /// <remarks>The player and club VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for sell negotiation. It is required only for validation. It is ableness to use a negotiation.Player.</param>
        /// <param name="negotiation">Primary negotiation which covers club value and party for transfer.</param>
        public static void FinishUserPlayerSellNegotiation(GamePlayer player, GameUserPlayerSellNegotiation negotiation)
        {
            if (negotiation.ClubPatience > 0)
            {
                if (player.LoanType != EGameLoan.NotSet)
                {
                    UnloanContract(player);
                }

                GameDatabaseService.InsertPlayerTransferHistory(new GamePlayerTransferHistory
                {
                    Date = GameDatabaseService.Constants.CurrentDate,
                    Type = EGamePlayerTransferHistory.BuySell,
                    Player = player,
                    Club = negotiation.Club,
                    Money = negotiation.CurrentOffer
                });

                player.ContractClub = negotiation.Club;
                player.ContractWage = GameFinancesService.GetOptimalPlayerWage(player, GameDatabaseService.GetClub(negotiation.Club.Id));
                // The buyer's contract gets a random 1..3 years and the buyer's optimal wage.
                player.ContractYears = GameRandomService.Random(1, 3);
                player.ClubIsInMatchSquad = false;
                player.ClubFormationIndex = 0;
                player.ClubIsAvailableForPP = false;
                player.ClubIsAvailableForPK = false;
                player.ClubIsAvailableForSO = false;

                // Every sell offer for the player is removed, including the one accepted here.
                GameDatabaseService.RemoveUserPlayerSellNegotiationList(GameDatabaseService.GetUserPlayerSellNegotiationList(player));
                GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.TransfersPlus, negotiation.CurrentOffer);

                GamePlayerStatisticsService.CreateEmptyStatistics(player);

                GameDatabaseService.DoCacheContractClubToActivePlayerList(player, GameDatabaseService.User.Club, negotiation.Club);
            }
        }

        /// <summary>
        /// Starts loan in negotiation between user and player club.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for loan in negotiation.</param>
        public static void StartUserPlayerLoanInNegotiation(GamePlayer player)
        {
            var negotiation = GameDatabaseService.GetUserPlayerLoanInNegotiation(player);
            if (negotiation != null)
            {
                return;
            }

            int wage = GameRandomService.Random(50, 100).PercentsToValue(player.ContractWage);
            // This is the 1-based rank, by CurrentQuality, among current-club players at the same
            // position. A player missing from the list gets IndexOf -1 and so rank 0.
            int playerIndex = GameDatabaseService.GetActiveCurrentPlayerList(player.CurrentClub, player.Position, false).OrderByDescending(x => x.CurrentQuality).ToList().IndexOf(player) + 1;
            // The club engages only if the player is at most 10 above the user's club quality and
            // is either surplus or out of form. Surplus means ranked beyond the position's minimum
            // count, for example rank 3 when the minimum is 2. Out of form means Form of -3 or
            // lower. Otherwise patience is 0 and the talks cannot succeed.
            int clubPatience = player.Quality <= GameDatabaseService.User.Club.CurrentQuality + 10 && (playerIndex > GameClubService.GetMinimumPlayersCount(player.Position) || player.Form <= -3) ? GameRandomService.Random(25, 100) : 0;
            GameDatabaseService.InsertUserPlayerLoanInNegotiation(new GameUserPlayerLoanInNegotiation
            {
                ExpirationDate = GameDatabaseService.Constants.CurrentDate.AddMonths(1),
                ClubPatience = clubPatience,
                Club = player.ContractClub,
                Player = player,
                Wage = wage,
                CurrentWage = wage
            });
        }

        /// <summary>
        /// Negotiates loan in negotiation between user and player club.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for loan in negotiation.</param>
        public static void NegotiateUserPlayerLoanInNegotiation(GamePlayer player)
        {
            var negotiation = GameDatabaseService.GetUserPlayerLoanInNegotiation(player);
            if (negotiation.ClubPatience > 0)
            {
                // The cut is based on the player's ContractWage, not on the negotiated wage.
                negotiation.CurrentWage -= GameRandomService.Random(1, 5).PercentsToValue(player.ContractWage);
                negotiation.ClubPatience = (negotiation.ClubPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
            }
        }

        /// <summary>
        /// Finishes loan in negotiation between user and player club.
        /// </summary>
        /// <remarks>The player VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for loan in negotiation.</param>
        public static void FinishUserPlayerLoanInNegotiation(GamePlayer player)
        {
            var negotiation = GameDatabaseService.GetUserPlayerLoanInNegotiation(player);
            if (negotiation.ClubPatience > 0)
            {
                // LoanContract returns without effect if the player is already loaned or farmed.
                // The negotiation is removed in that case too.
                LoanContract(player, GameDatabaseService.User.Club, EGameLoan.Loan, negotiation.CurrentWage);
                GameDatabaseService.RemoveUserPlayerLoanInNegotiation(negotiation);
            }
        }

        /// <summary>
        /// Starts loan out negotiations between user and clubs.
        /// </summary>
        /// <remarks>The player VALIDATION is applied here!</remarks>
        /// <param name="player">Player for loan out negotiation.</param>
        public static void StartUserPlayerLoanOutNegotiation(GamePlayer player)
        {
            var negotiationList = GameDatabaseService.GetUserPlayerLoanOutNegotiationList(player);
            if (negotiationList.Count > 0)
            {
                return;
            }

            var clubList = GameDatabaseService.GetClubListForPlayerLoan(player, 5, 1);

            int negotiationInitialCounter = (GameRandomService.Random(1, 3) + (int)Math.Round(player.Form)).ToRangedNumber(0, 11);
            for (int i = 0; i < negotiationInitialCounter; i++)
            {
                if (clubList.Count == 0)
                {
                    break;
                }

                int rand = GameRandomService.Random(0, clubList.Count - 1);
                var clubCandidate = clubList[rand];
                int currentClubPlayersCount = GameDatabaseService.GetActiveCurrentPlayerList(clubCandidate, player.Position, false).Count;
                int maximumClubPlayersCount = GameClubService.GetMaximumPlayersCount(player.Position);
                if (currentClubPlayersCount < maximumClubPlayersCount)
                {
                    int wage = GameRandomService.Random(50, 100).PercentsToValue(player.ContractWage);
                    GameDatabaseService.InsertUserPlayerLoanOutNegotiation(new GameUserPlayerLoanOutNegotiation
                    {
                        ExpirationDate = GameDatabaseService.Constants.CurrentDate.AddMonths(1),
                        Player = player,
                        ClubPatience = GameRandomService.Random(25, 100),
                        Club = clubCandidate,
                        Wage = wage,
                        CurrentWage = wage
                    });
                }

                clubList.RemoveAt(rand);
            }
        }

        /// <summary>
        /// Negotiates loan out negotiations between user and clubs.
        /// </summary>
        /// <remarks>The negotiation and player VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for loan out negotiation. It is required only for validation. It is ableness to use a negotiation.Player.</param>
        /// <param name="negotiation">Primary negotiation for validations.</param>
        public static void NegotiateUserPlayerLoanOutNegotiation(GamePlayer player, GameUserPlayerLoanOutNegotiation negotiation)
        {
            // The offer is raised only while it is below the player's own contract wage. The clamp
            // below caps it at that wage, so 980 plus 50 against a wage of 1000 ends at 1000.
            if (negotiation.ClubPatience > 0 && negotiation.CurrentWage < player.ContractWage)
            {
                negotiation.CurrentWage += GameRandomService.Random(1, 5).PercentsToValue(player.ContractWage);
                negotiation.ClubPatience = (negotiation.ClubPatience - GameRandomService.Random(5, 25)).ToRangedNumber(0, 99);
                negotiation.CurrentWage = negotiation.CurrentWage.ToRangedNumber(1, player.ContractWage);
            }
        }

        /// <summary>
        /// Finishes loan out negotiations between user and clubs.
        /// </summary>
        /// <remarks>The player and club VALIDATIONS are applied here!</remarks>
        /// <param name="player">Player for sell negotiation. It is required only for validation. It is ableness to use a negotiation.Player.</param>
        /// <param name="negotiation">Primary negotiation which covers club value and party for loan.</param>
        public static void FinishUserPlayerLoanOutNegotiation(GamePlayer player, GameUserPlayerLoanOutNegotiation negotiation)
        {
            if (negotiation.ClubPatience > 0)
            {
                LoanContract(player, negotiation.Club, EGameLoan.Loan, negotiation.CurrentWage);
                GameDatabaseService.RemoveUserPlayerLoanOutNegotiationList(GameDatabaseService.GetUserPlayerLoanOutNegotiationList(player));
            }
        }

        /// <summary>
        /// Removes expired user negotiations.
        /// </summary>
        public static void RemoveExpiredUserNegotiations()
        {
            // Expiry uses a strict <, so a negotiation expiring today survives until the next day.
            GameDatabaseService.RemoveUserPlayerContractNegotiationList(GameDatabaseService.GetUserPlayerContractNegotiationList().Where(x => x.ExpirationDate < GameDatabaseService.Constants.CurrentDate).ToList());
            GameDatabaseService.RemoveUserPlayerBuyNegotiationList(GameDatabaseService.GetUserPlayerBuyNegotiationList().Where(x => x.ExpirationDate < GameDatabaseService.Constants.CurrentDate).ToList());
            GameDatabaseService.RemoveUserPlayerSellNegotiationList(GameDatabaseService.GetUserPlayerSellNegotiationList().Where(x => x.ExpirationDate < GameDatabaseService.Constants.CurrentDate).ToList());
            GameDatabaseService.RemoveUserPlayerLoanInNegotiationList(GameDatabaseService.GetUserPlayerLoanInNegotiationList().Where(x => x.ExpirationDate < GameDatabaseService.Constants.CurrentDate).ToList());
            GameDatabaseService.RemoveUserPlayerLoanOutNegotiationList(GameDatabaseService.GetUserPlayerLoanOutNegotiationList().Where(x => x.ExpirationDate < GameDatabaseService.Constants.CurrentDate).ToList());
        }

        #endregion        

        #region Hockey multi interactions

        /// <summary>
        /// Checks whether the player exchange is acceptable or not.
        /// </summary>
        /// <remarks>The validation does not cover players clubs. It checks only their qualities.</remarks>
        /// <param name="userPlayerList">User player list.</param>
        /// <param name="userDraftPickList">User draft pick list.</param>
        /// <param name="computerPlayerList">Computer player list.</param>
        /// <param name="computerDraftPickList">Computer draft pick list.</param>
        public static bool IsUserPlayersExchangeAcceptable(List<GamePlayer> userPlayerList, List<GameDraftPick> userDraftPickList, List<GamePlayer> computerPlayerList, List<GameDraftPick> computerDraftPickList)
        {
            // A null list does not count as empty here, because null?.Count == 0 is false. The
            // loops below then dereference every list, so all four must be non-null. The limits
            // are at most 5 players and 3 picks per side, and each side must offer at least one
            // item.
            if ((userPlayerList?.Count == 0 && userDraftPickList?.Count == 0) || (userPlayerList?.Count > 5 || userDraftPickList?.Count > 3) || (computerPlayerList?.Count == 0 && computerDraftPickList?.Count == 0) || (computerPlayerList?.Count > 5 || computerDraftPickList?.Count > 3))
            {
                return false;
            }

            int userValue = 0;
            // Players are sorted by value, highest first, and the i-th one is discounted by i*5
            // percent, so adding more players adds less each time. For values 1000 and 800, the
            // total is 1000 plus 800 minus 5 percent, which is 1760.
            var userPlayers = userPlayerList.OrderByDescending(x => x.CurrentValue).ToList();
            for (int i = 0; i < userPlayers.Count; i++)
            {
                // An injured user player adds nothing to the user's side. Computer players are
                // counted at full value whether injured or not.
                int playerValue = userPlayers[i].IsInjured ? 0 : userPlayers[i].CurrentValue;
                int playerValueExchangePercents = (i * 5).PercentsToValue(playerValue);
                userValue += playerValue - playerValueExchangePercents;
            }

            foreach (var draftPick in userDraftPickList)
            {
                // A pick is valued at one year of the NHL wage for its quality, which is used as
                // the index into Wages.
                int round = GameDraftService.GetDraftPickQuality(draftPick);
                userValue += GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL).Wages[round] * 12;
            }

            int computerValue = 0;
            var computerPlayers = computerPlayerList.OrderByDescending(x => x.CurrentValue).ToList();
            for (int i = 0; i < computerPlayers.Count; i++)
            {
                int playerValue = computerPlayers[i].CurrentValue;
                int playerValueExchangePercents = (i * 5).PercentsToValue(playerValue);
                computerValue += playerValue - playerValueExchangePercents;
            }

            foreach (var draftPick in computerDraftPickList)
            {
                int round = GameDraftService.GetDraftPickQuality(draftPick);
                computerValue += GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL).Wages[round] * 12;
            }

            // Both totals are passed through ToRoundedNumber before the comparison, and a tie is
            // accepted.
            return userValue.ToRoundedNumber() >= computerValue.ToRoundedNumber();
        }

        /// <summary>
        /// Players exchange between clubs.
        /// </summary>
        /// <param name="leftClub">Club for exchange.</param>
        /// <param name="leftPlayerList">Player list bundle for exchange.</param>
        /// <param name="leftDraftPickList">Draft pick list bundle for exchange.</param>
        /// <param name="rightClub">Club for exchange.</param>
        /// <param name="rightPlayerList">Player list bundle for exchange.</param>
        /// <param name="rightDraftPickList">Draft pick list bundle for exchange.</param>
        public static void UserPlayersExchange(GameClub leftClub, List<GamePlayer> leftPlayerList, List<GameDraftPick> leftDraftPickList, GameClub rightClub, List<GamePlayer> rightPlayerList, List<GameDraftPick> rightDraftPickList)
        {
            // Contracts are exchanged before draft picks, and no acceptability check runs here.
            ExchangeContracts(leftClub, leftPlayerList, rightClub, rightPlayerList);
            GameDraftService.ExchangeDraftPicks(leftClub, leftDraftPickList, rightClub, rightDraftPickList);
        }

        #endregion

        #region Auto services

        /// <summary>
        /// Automatically loans players with the bad form.
        /// </summary>
        /// <param name="players">List of players.</param>
        public static void AutoLoanPlayersWithBadForm(List<GamePlayer> players)
        {
            var leagueClubList = GameDatabaseService.GetClubList(true);
            if (!GameSettingsService.AutomaticMode)
            {
                // First throws if the list holds no user club, so the user club must be present
                // when automatic mode is off.
                leagueClubList.Remove(leagueClubList.First(x => x.IsUserClub));
            }

            foreach (var player in players)
            {
                if (GameRandomService.Random(0, 100) < 5)
                {
                    int currentClubPlayerPosCount = GameDatabaseService.GetActiveCurrentPlayerList(player.ContractClub, false).Count(x => x.Position == player.Position);
                    int minimumClubPlayersCount = GameClubService.GetMinimumPlayersCount(player.Position);
                    // A player is sent away only if the contract club keeps more than the minimum
                    // at his position.
                    if (currentClubPlayerPosCount > minimumClubPlayersCount)
                    {
                        var farmClub = GameDatabaseService.GetMajorClubPair(player.ContractClub)?.MinorClub;
                        // Clubs outside the NHL schedule use their farm club when it is no more
                        // than 5 below the player's quality. Without a farm club, they loan to
                        // another club of the player's or the contract club's nation within ±5
                        // quality that still has room. NHL-schedule clubs only ever farm.
                        if (player.ContractClub.League.Schedule != EGameLeagueSchedule.NHL)
                        {
                            if (farmClub != null)
                            {
                                if (farmClub.CurrentQuality >= player.CurrentQuality - 5)
                                {
                                    LoanContract(player, farmClub, EGameLoan.Farm, 0);
                                }
                            }
                            else
                            {
                                int qualityFilterDown = player.CurrentQuality - 5;
                                int qualityFilterUp = player.CurrentQuality + 5;
                                var leagueClubCandidateList = leagueClubList.Where(x => x.Id != player.ContractClub.Id && (x.Nation.Id == player.Nation.Id || x.Nation.Id == player.ContractClub.Nation.Id) && x.CurrentQuality.InRange(qualityFilterDown, qualityFilterUp)).ToList();
                                if (leagueClubCandidateList.Any())
                                {
                                    var clubCandidate = leagueClubCandidateList[GameRandomService.Random(0, leagueClubCandidateList.Count - 1)];
                                    int currentMinorClubPlayerPosCount = GameDatabaseService.GetActiveCurrentPlayerList(clubCandidate, true).Count(x => x.Position == player.Position);
                                    int maximumMinorClubPlayersCount = GameClubService.GetMaximumPlayersCount(player.Position);
                                    if (currentMinorClubPlayerPosCount < maximumMinorClubPlayersCount)
                                    {
                                        // The loan wage is a random amount between a third of the
                                        // contract wage and the full contract wage.
                                        LoanContract(player, clubCandidate, EGameLoan.Loan, GameRandomService.Random(player.ContractWage / 3, player.ContractWage / 1));
                                    }
                                }
                            }
                        }
                        else
                        {
                            int qualityFilterDown = player.CurrentQuality - 5;
                            if (farmClub != null && farmClub.CurrentQuality >= qualityFilterDown)
                            {
                                LoanContract(player, farmClub, EGameLoan.Farm, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Automatically exchanges players with the bad form.
        /// </summary>
        /// <remarks>The first player list represents players from the user club. The second player list represents players from the neighbourhood club.</remarks>
        /// <param name="players1">List of players #1.</param>
        /// <param name="players2">List of players #2.</param>
        public static void AutoExchangePlayersWithBadForm(List<GamePlayer> players1, List<GamePlayer> players2)
        {
            if (GameRandomService.Random(0, 100) < 5 && players1.Any() && players2.Any())
            {
                var player1 = players1.ElementAt(GameRandomService.Random(0, players1.Count - 1));
                int qualityFilterDown = player1.Quality - 3;
                int qualityFilterUp = player1.Quality + 3;
                // The partner is the first player in players2 within ±3 Quality of player1. The
                // exchange goes between each player's own contract club.
                var player2 = players2.FirstOrDefault(x => x.Quality.InRange(qualityFilterDown, qualityFilterUp));
                if (player1 != null && player2 != null)
                {
                    ExchangeContracts(player1.ContractClub, player1, player2.ContractClub, player2);
                }
            }
        }

        /// <summary>
        /// Automatically fires players with the bad form.
        /// </summary>
        /// <param name="players">List of players</param>
        public static void AutoFirePlayersWithBadForm(List<GamePlayer> players)
        {
            foreach (var player in players)
            {
                // Each player has roughly a one-in-a-hundred chance per call.
                if (GameRandomService.Random(1, 100) == 1)
                {
                    TerminateContract(player);
                }
            }
        }

        /// <summary>
        /// Automatically extends contracts.
        /// </summary>
        public static void AutoExtendContracts()
        {
            // This only runs on the season's first day.
            if (GameDatabaseService.Constants.IsSeasonFirstDay)
            {
                foreach (var player in GameDatabaseService.GetActivePlayerList())
                {
                    // The club must sit in a quality window around the player, from 5 below to 5
                    // above. Players of 95 or more get a fixed lower bound of 90. Quality 70
                    // accepts clubs from 65 to 75, and quality 97 accepts clubs from 90 to 102.
                    int by = player.Quality >= 95 ? 90 : player.Quality - 5;
                    int up = player.Quality + 5;
                    // The user's players are extended automatically only in automatic mode.
                    if (GameSettingsService.AutomaticMode || !player.ContractClub.IsUserClub)
                    {
                        if (player.IsRetiring == false)
                        {
                            if (player.IsContractExpiring && player.ContractClub.CurrentQuality.InRange(by, up))
                            {
                                if (player.IsYoung)
                                {
                                    // Young players get 23 minus age years, limited to 1..3. Age
                                    // 21 gives 2, age 19 gives 3, and age 23 or more gives 1.
                                    ExtendContract(player, Math.Max(1, Math.Min(23 - player.Age, 3)), GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub));
                                }
                                else if (player.Quality > player.ContractClub.CurrentQuality)
                                {
                                    if (player.IsOld)
                                    {
                                        ExtendContract(player, GameRandomService.Random(1, 3), GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub));
                                    }
                                    else
                                    {
                                        ExtendContract(player, GameRandomService.Random(2, 3), GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub));
                                    }
                                }
                                else
                                {
                                    // When the player is not stronger than the club, the chance of
                                    // extending depends on form. The upper bound is 100 + Form*10,
                                    // clamped to 55..100, and the contract is extended on a roll
                                    // of 50 or more. Form 0 gives a bound of 100, so about half of
                                    // the rolls extend. Form -5 or lower gives 55, so only a few
                                    // do.
                                    int randomMaximum = Math.Max(55, Math.Min(100, 100 + (int)(player.Form * 10)));
                                    if (GameRandomService.Random(1, randomMaximum) >= 50)
                                    {
                                        ExtendContract(player, GameRandomService.Random(2, 3), GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Automatically finds clubs for free players.
        /// </summary>
        /// <remarks>The method covers only %5 of players and prefers a first 5 free players.</remarks>
        public static void AutoFindClubForFreePlayers()
        {
            // This only runs while the current month is between 7 and 9.
            if (GameConstantsService.IsCurrentMonthBetween(7, 9))
            {
                var freePlayerList = GameDatabaseService.GetFreePlayerList();
                if (!freePlayerList.Any())
                {
                    return;
                }

                var leagueClubList = GameDatabaseService.GetClubList(true);
                if (!GameSettingsService.AutomaticMode)
                {
                    leagueClubList.Remove(leagueClubList.First(x => x.IsUserClub));
                }

                // Only 5 percent of the free players are handled per call, so 200 free players
                // gives 10.
                int freePlayersPercents = 5.PercentsToValue(freePlayerList.Count);
                for (int i = 0; i < freePlayersPercents; i++)
                {
                    // The first five passes take index 0, which is the head of the list, and later
                    // passes pick at random. Removing each handled player below means no player is
                    // handled twice.
                    int priorityTreat = i < 5 ? 0 : GameRandomService.Random(0, freePlayerList.Count - 1);
                    AutoFindClubForFreePlayer(freePlayerList[priorityTreat]);
                    freePlayerList.RemoveAt(priorityTreat);
                }
            }
        }

        /// <summary>
        /// Automatically finds clubs for free player.
        /// </summary>
        /// <param name="player">The player to validate.</param>
        /// <param name="maximumValidationIncrease">Increases maximum validation.</param>
        public static void AutoFindClubForFreePlayer(GamePlayer player, int maximumValidationIncrease = 0)
        {
            var leagueClubList = GameDatabaseService.GetClubList(GameSettingsService.AutomaticMode);

            var clubCandidateList1 = new List<GameClub>();
            var clubCandidateList2 = new List<GameClub>();
            var clubCandidateList3 = new List<GameClub>();

            // Activate validation for passive draft players
            if (player.Type == EGamePlayer.PassiveDraft)
            {
                // Passive draft players accept a wider quality range downwards, 20 below instead
                // of 5. They are matched only to clubs of their own nation.
                int qualityFilterDown = player.Quality >= 90 ? 90 : player.Quality - 20;
                int qualityFilterUp = player.Quality + 5;
                // ContractClub?.Id tolerates a free player with no contract club. When one exists,
                // the previous club is excluded.
                clubCandidateList2 = leagueClubList.Where(x => x.Id != player.ContractClub?.Id && x.CurrentQuality.InRange(qualityFilterDown, qualityFilterUp) && x.Nation.Id == player.Nation.Id).ToList();
            }
            // Activate validation for non-passive draft players
            else
            {
                int qualityFilterDown = player.Quality >= 90 ? 90 : player.Quality - 5;
                int qualityFilterUp = player.Quality + 5;
                if (player.RightsOwnerClub != null)
                {
                    clubCandidateList1 = leagueClubList.Where(x => x.Id != player.ContractClub?.Id && x.CurrentQuality.InRange(qualityFilterDown, qualityFilterUp) && x.Id == player.RightsOwnerClub.Id).ToList();
                }

                clubCandidateList2 = leagueClubList.Where(x => x.Id != player.ContractClub?.Id && x.CurrentQuality.InRange(qualityFilterDown, qualityFilterUp) && x.Nation.Id == player.Nation.Id).ToList();
                clubCandidateList3 = leagueClubList.Where(x => x.Id != player.ContractClub?.Id && x.CurrentQuality.InRange(qualityFilterDown, qualityFilterUp)).ToList();
                // With a rights owner, the only NHL-schedule club left in the fallback lists is
                // the rights owner itself.
                if (player.RightsOwnerClub != null)
                {
                    clubCandidateList2 = clubCandidateList2.Where(x => x.League.Schedule != EGameLeagueSchedule.NHL || (x.League.Schedule == EGameLeagueSchedule.NHL && x.Id == player.RightsOwnerClub.Id)).ToList();
                    clubCandidateList3 = clubCandidateList3.Where(x => x.League.Schedule != EGameLeagueSchedule.NHL || (x.League.Schedule == EGameLeagueSchedule.NHL && x.Id == player.RightsOwnerClub.Id)).ToList();
                }
            }

            if (clubCandidateList1.Any() || clubCandidateList2.Any() || clubCandidateList3.Any())
            {
                // Candidates are preferred in order: the rights-owner list, then the same-nation
                // list, then any club. Only one candidate is tried, and if it is full the player
                // stays free for this call.
                var clubCandidate = clubCandidateList1.Any() ? clubCandidateList1[GameRandomService.Random(0, clubCandidateList1.Count - 1)] : clubCandidateList2.Any() ? clubCandidateList2[GameRandomService.Random(0, clubCandidateList2.Count - 1)] : clubCandidateList3[GameRandomService.Random(0, clubCandidateList3.Count - 1)];
                var clubCandidatePlayers = GameDatabaseService.GetActiveCurrentPlayerList(clubCandidate, true);
                int currentClubPlayerPosCount = clubCandidatePlayers.Count(x => x.Position == player.Position);
                // This counts players whose nation differs from the club's, whatever the signing
                // player's own nation. The club must still be under its league's ForeignersLimit.
                int currentClubFPlayerNatCount = clubCandidatePlayers.Count(x => x.Nation.Id != clubCandidate.Nation.Id);
                int maximumClubPlayersCount = GameClubService.GetMaximumPlayersCount(player.Position);
                // maximumValidationIncrease raises the position limit for this call only.
                if (currentClubPlayerPosCount < maximumClubPlayersCount + maximumValidationIncrease && (currentClubFPlayerNatCount < clubCandidate.League.ForeignersLimit))
                {
                    if (clubCandidate.League.IsNHL && player.RightsOwnerClub != null)
                    {
                        // An NHL club signing a player with a rights owner always gives 3 years at
                        // its rookie wage.
                        GameTransferService.SignContract(player, clubCandidate, 3, GameFinancesService.GetRookiePlayerWage(clubCandidate));
                    }
                    else
                    {
                        GameTransferService.SignContract(player, clubCandidate, GameRandomService.Random(1, 3), GameFinancesService.GetOptimalPlayerWage(player, clubCandidate));
                    }
                }
            }
        }

        #endregion
    }
}
