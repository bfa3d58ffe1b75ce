/*
 * Advances the game calendar one day at a time and runs the daily simulation. ExecuteDays loops:
 * AfterDay finishes the current day, the shared current date moves forward, then BeforeDay
 * prepares the new day and handles monthly and season rollover work. Their combined bool results
 * ask the loop to halt so the user can act, but automatic mode ignores them and only cancellation
 * ends it. ExecuteMatches simulates the day's nation matches, then its club matches, each group in
 * parallel, and reports progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.UI;
using Extensions = ELBELIA.RT.Extensions;
using SharedExtensions = RT.Shared.SharedExtensions;

namespace ELBELIA.Services
{
    public class GameFlowService
    {
        /// <summary>
        /// Returns 1 when the Parallelism setting is off, so matches run one at a time; otherwise
        /// it allows one worker per logical processor.
        /// </summary>
        private static int GetMaxDegreeOfParallelism()
        {
            return GameSettingsService.Parallelism ? System.Environment.ProcessorCount : 1;
        }

        /// <summary>
        /// Cancellation is checked only at the top of each pass, so a day that has started always
        /// completes.
        /// </summary>
        public static async Task ExecuteDays(CancellationToken token, IProgress<OverflowScreenProgress> progress = null)
        {
            bool stop;
            do
            {
                if (token.IsCancellationRequested)
                {
                    // Soft-clears screen history and cached screen models, the same as the normal
                    // exit at the end of the loop.
                    GameScreenService.Clear(true);
                    return;
                }

                // Reset on each pass, so only the flags from this day decide whether the loop
                // ends.
                stop = false;
                stop |= GameFlowService.AfterDay(progress);
                // The date moves between AfterDay and BeforeDay, so BeforeDay sees the new day as
                // current.
                GameDatabaseService.Constants.CurrentDate = GameDatabaseService.Constants.CurrentDate.AddDays(1);
                progress?.Report(new OverflowScreenProgress(RT.Extensions.ToDateString(GameDatabaseService.Constants.CurrentDate)));

                // The 1 ms delay yields; ConfigureAwait(false) lets the rest of the loop continue
                // on a pool thread rather than the caller's context.
                await Task.Delay(1).ConfigureAwait(false);
                // Example: with AutomaticMode off and a user club match scheduled today, BeforeDay
                // returns true, the while condition becomes false and the loop exits; with
                // AutomaticMode on, the loop keeps going.
                stop |= GameFlowService.BeforeDay();
            } while (!stop || GameSettingsService.AutomaticMode);

            GameScreenService.Clear(true);
        }

        /// <summary>
        /// Order is draft first (only on draft days), then all of today's matches, then condition
        /// recovery, playoff scheduling and free-agent signing; result is false on every path.
        /// </summary>
        public static bool AfterDay(IProgress<OverflowScreenProgress> progress = null)
        {
            bool result = false;

            if (GameDatabaseService.Constants.IsDraftDay)
            {
                GameDraftService.AutomaticDraft();
            }
            
            ExecuteMatches(progress);
            GamePlayerService.RecoveryConditionForAll();
            GameLeagueService.ScheduleLeaguePlayoffAndPlayoutForAll();
            GameTransferService.AutoFindClubForFreePlayers();

            return result;
        }

        /// <summary>
        /// Returns true when the user should get control back. In manual mode that means an
        /// unplayed user club match today, NHL draft picks for this season on draft day, the
        /// league's transfer deadline, or the season's first or last day. In any mode, new sponsor
        /// offers also return true.
        /// </summary>
        public static bool BeforeDay()
        {
            bool result = false;

            if (!GameSettingsService.AutomaticMode)
            {
                GameClubMatch match = GameDatabaseService.GetUserClubMatchForCurrentDate();
                result |= match != null && !match.WasPlayed;
                
                if (GameDatabaseService.User.Club.League.IsNHL && GameDatabaseService.Constants.IsDraftDay)
                {
                    result |= GameDatabaseService.GetDraftPickList().Any(x => x.SeasonYear == GameDatabaseService.Constants.CurrentSeasonYear);
                }
                
                if (GameLeagueService.GetTransferDeadline(GameDatabaseService.User.Club.League) == GameDatabaseService.Constants.CurrentDate)
                {
                    result |= true;
                }

                if (GameDatabaseService.Constants.IsSeasonFirstDay || GameDatabaseService.Constants.IsSeasonLastDay)
                {
                    result |= true;
                }
            }
            
            // The cleanup and scheduling steps below run in every mode, after the stop checks.
            GameFacilityService.RemoveFinishedBackgroundLevelUpgradeForAll();
            GameFacilityService.RemoveFinishedStadiumCapacityUpgradeForAll();
            GameFacilityService.RemoveFinishedUserClubFacilityUpgradeForAll();
            GameSponsorService.RemoveExpiredUserSponsorsOffers();
            GameSponsorService.RemoveExpiredUserSponsorsContracts();
            result |= GameSponsorService.GenerateUserSponsorsOffers();
            GameClubTournamentService.CheckAndScheduleClubTournaments();
            GameNationTournamentService.CheckAndScheduleNationTournaments();
            GameTransferService.ExpireLoanForAll();
            GameTransferService.RemoveExpiredUserNegotiations();

            // Monthly block: it runs on the first day of each month, except when that day is also
            // the season's first day.
            if (!GameConstantsService.IsSeasonFirstDay() && GameConstantsService.IsMonthFirstDay())
            {
                if (!GameSettingsService.AutomaticMode)
                {
                    // Autosave happens only when a user is playing in manual mode.
                    GameDatabaseService.AutoSave();
                }

                GameFinancesService.AddCurrentUserFinancesIntoHistory();

                // Month 7 skips paydays: on 1 July finances are still recorded into history, but
                // no wages, facility costs or sponsor payments are processed.
                if (GameDatabaseService.Constants.CurrentDate.Month != 7)
                {
                    GameFinancesService.PlayersPayDay(GameDatabaseService.User.Club);
                    GameFinancesService.FacilitiesPayDay(GameDatabaseService.User.Club);
                    GameFinancesService.UserSponsorsPayDay();
                }
            }
            
            // Season rollover settles contracts, retirements and promotions and relegations before
            // GenerateNewSeason schedules the new season's matches.
            if (GameDatabaseService.Constants.IsSeasonFirstDay)
            {
                GameTransferService.AutoExtendContracts();
                GameTransferService.ExpireContractForAll();
                GamePlayerService.RetireForAll();
                GamePlayerService.RecomputeQualityForAll();
                GamePlayerService.ResetPropertiesForAll();
                GameClubTournamentService.AssignClubsToTournaments();
                GameNationTournamentService.RelegateAndPromoteNations();
                GameLeagueService.RelegateAndPromoteClubsForAll();
                // Blocks on the async method; its awaits use ConfigureAwait(false), so they do not
                // need to resume on the caller's context.
                GenerateNewSeason().GetAwaiter().GetResult();
            }

            return result;
        }

        /// <summary>
        /// Schedules each league's main-stage matches and reports a percentage after each league.
        /// Runs the one-time fixes if they are enabled, then creates empty statistics, draft data,
        /// tournament schedules and generated players, and recomputes player attributes last.
        /// </summary>
        public static async Task GenerateNewSeason(IProgress<int> progress = null)
        {
            List<GameLeague> leagueList = GameDatabaseService.GetLeagueList();
            foreach (GameLeague league in leagueList)
            {
                GameLeagueService.ScheduleLeagueSeasonMainStageMatches(league);
                // Example: after the 3rd of 8 leagues, this reports ToPercents(3, 8).
                progress?.Report(SharedExtensions.ToPercents(leagueList.IndexOf(league) + 1, leagueList.Count));
                await Task.Delay(1).ConfigureAwait(false);
            }
                
            if (GameDatabaseService.Constants.OneTimeFixesEnabled)
            {
                GameOneTimeService.OneTimeFixDraftedPlayers();
                GameOneTimeService.OneTimeFixEmptyContracts();
                GameOneTimeService.OneTimeReleasePlayers();
                GameOneTimeService.OneTimePrepareUserClub();
                // Cleared so the fixes run in only one season rollover.
                GameDatabaseService.Constants.OneTimeFixesEnabled = false;
            }

            GameNationStatisticsService.CreateEmptyStatisticsForAll();
            GameClubStatisticsService.CreateEmptyStatisticsForAll();
            GamePlayerStatisticsService.CreateEmptyStatisticsForAll();
            GameDraftService.GenerateDraftPicks();
            GameDraftService.SignDraftedPlayers();
            GameDraftService.SplitDraftedPlayers();
            GameClubTournamentService.ScheduleClubTournamentsMainStageMatches();
            GameNationTournamentService.ScheduleNationTournamentsMainStageMatches();
            GameGeneratorService.GeneratePassiveUserClubPlayers();
            GameGeneratorService.GeneratePassiveDraftPlayers();
            GamePlayerService.RecomputeAttributesForAll();
        }

        /// <summary>
        /// Copies today's matches into lists first, then runs every nation match before any club
        /// match starts.
        /// </summary>
        public static void ExecuteMatches(IProgress<OverflowScreenProgress> progress = null)
        {
            List<GameNationMatch> gameNationMatches = GameDatabaseService.GetNationMatchListForCurrentDate().ToList();
            List<GameClubMatch> gameClubMatches = GameDatabaseService.GetClubMatchListForCurrentDate().ToList();
            int count = gameNationMatches.Count + gameClubMatches.Count;
            int finished = 0;

            Stopwatch sw = Stopwatch.StartNew();
            Parallel.ForEach(gameNationMatches, new ParallelOptions { MaxDegreeOfParallelism = GetMaxDegreeOfParallelism() }, match =>
            {
                GameNationMatchService.QuickMatch(match);
                // Interlocked.Increment gives each finished match its own count across parallel
                // workers; the last value is elapsed seconds per finished match, e.g. 6000 ms
                // after 4 matches gives 1.5.
                progress?.Report(new OverflowScreenProgress(RT.Extensions.ToDateString(GameDatabaseService.Constants.CurrentDate), Interlocked.Increment(ref finished), count, Math.Round(sw.Elapsed.TotalMilliseconds / finished / 1000, 3).ToString()));
            });

            Parallel.ForEach(gameClubMatches, new ParallelOptions { MaxDegreeOfParallelism = GetMaxDegreeOfParallelism() }, match =>
            {
                GameClubMatchService.QuickMatch(match);
                // Continues the same counter, so progress runs on from the nation matches up to
                // count.
                progress?.Report(new OverflowScreenProgress(RT.Extensions.ToDateString(GameDatabaseService.Constants.CurrentDate), Interlocked.Increment(ref finished), count, Math.Round(sw.Elapsed.TotalMilliseconds / finished / 1000, 3).ToString()));
            });
        }
    }
}
