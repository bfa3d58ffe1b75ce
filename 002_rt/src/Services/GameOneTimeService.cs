/*
 * Performs one-off corrections on players and clubs. It moves drafted AHL players with running
 * contracts to their draft club on rookie terms and releases surplus low-quality players from
 * non-user clubs. It also gives a market wage to running contracts with a zero wage and clears the
 * user club's tactics. Each method runs independently of the others.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using System;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameOneTimeService
    {
        public static void OneTimeFixDraftedPlayers()
        {
            foreach (var player in Database.GameDatabaseService.GetActivePlayerList())
            {
                // Players under contract who are not in this case but sit at an NHL club are only
                // marked as having signed their rookie contract.
                if (player.DraftClub != null && !player.IsContractExpired && player.CurrentClub.League.IsAHL)
                {
                    // The old club is kept because ContractClub is overwritten next and the cache
                    // update needs both clubs.
                    var currentClub = player.CurrentClub;
                    player.ContractClub = player.DraftClub;

                    if (!player.IsDraftExpired)
                    {
                        player.ContractWage = Services.GameFinancesService.GetRookiePlayerWage(player.RightsOwnerClub);
                        // Very young players get three years; others get as many years as seasons
                        // have passed since their draft, so a player drafted two seasons ago gets
                        // two.
                        player.ContractYears = player.IsVeryYoung ? 3 : Database.GameDatabaseService.Constants.CurrentSeasonYear - player.DraftSeasonYear;
                    }
                    else
                    {
                        player.ContractWage = GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub);
                        // An expired draft means a market wage and a random contract length from
                        // GameRandomService.Random(1, 3).
                        player.ContractYears = GameRandomService.Random(1, 3);
                    }

                    player.RookieContractSigned = true;
                    // This keeps the cached active player lists in line with the move from the old
                    // club to the contract club.
                    Database.GameDatabaseService.DoCacheContractClubToActivePlayerList(player, currentClub, player.ContractClub);
                }
                else if (!player.IsContractExpired && player.CurrentClub.League.IsNHL)
                {
                    player.RookieContractSigned = true;
                }
            }
        }

        public static void OneTimeReleasePlayers()
        {
            foreach (var club in GameDatabaseService.GetClubList(true))
            {
                if (!club.IsUserClub)
                {
                    foreach (EGamePlayerPosition position in Enum.GetValues(typeof(EGamePlayerPosition)))
                    {
                        var maximum = GameClubService.GetMaximumPlayersCount(position);
                        // Forwards (LW, C, RW) may have one player more than the club maximum.
                        maximum = position == EGamePlayerPosition.LW || position == EGamePlayerPosition.C || position == EGamePlayerPosition.RW ? maximum + 1 : maximum;
                        // Players are sorted by quality, lowest first, so the loop covers the
                        // weakest surplus. With 9 centres and an allowance of 7, only indexes 0
                        // and 1 are candidates. Skipped very young or NHL-contracted players are
                        // not replaced by others, so fewer may leave.
                        var playerList = Database.GameDatabaseService.GetActiveCurrentPlayerList(club, position, true).OrderBy(x => x.Quality).ToList();
                        for (var i = 0; i < playerList.Count - maximum; i++)
                        {
                            if (!playerList[i].IsVeryYoung && !playerList[i].ContractClub.League.IsNHL)
                            {
                                Services.GameTransferService.TerminateContract(playerList[i]);
                            }
                        }
                    }
                }
            }
        }

        public static void OneTimeFixEmptyContracts()
        {
            foreach (var player in GameDatabaseService.GetActivePlayerList())
            {
                // Only running contracts with a zero wage are changed, and each gets the optimal
                // wage for its contract club.
                if (!player.IsContractExpired && player.ContractWage == 0)
                {
                    player.ContractWage = GameFinancesService.GetOptimalPlayerWage(player, player.ContractClub);
                }
            }
        }

        public static void OneTimePrepareUserClub()
        {
            GameClubService.ClearTacticsForClub(GameDatabaseService.User.Club);
        }
    }
}
