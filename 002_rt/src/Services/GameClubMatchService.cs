/*
 * Plays club matches either as one quick simulation or minute by minute, then records results,
 * standings, player statistics and injuries. QuickMatch prepares both line-ups with
 * BeforeClubMatch, builds each club's formation rotation, simulates the whole game at once and
 * finishes with AfterClubMatch for finances, user state and automatic transfers. FullMatch drives
 * the same rotation through FullMatchAction one simulated minute at a time, keeping minute, score
 * and shootout state on match.Progress so that a cancelled or paused run continues from the stored
 * minute when called again. The static sound service, cancellation source and running flag are
 * shared by every call, and Initialize must supply the sound service before FullMatch runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services.Match;
using ELBELIA.RT.Services.Sound;
using ELBELIA.RT.Services.Settings;
using RT.Shared;

namespace ELBELIA.RT.Services
{
    public static class GameClubMatchService
    {
        #region Fields

        /// <summary>
        /// Serializes the parts of QuickMatch that change shared club, league and user state:
        /// line-up preparation, standings updates and AfterClubMatch. FullMatch does not take this
        /// lock.
        /// </summary>
        private static readonly object _locker = new object();

        #endregion Fields

        #region Properties

        /// <summary>
        /// FullMatch replaces this with a fresh source each time it starts. Cancelling it stops the
        /// run after the current minute or shootout round and leaves match.Progress in place for a
        /// later resume.
        /// </summary>
        public static CancellationTokenSource ServiceCancellation { get; set; }

        public static IGameSoundService SoundService { get; set; }

        /// <summary>
        /// True from the start of FullMatch until it finishes or stops on cancellation; QuickMatch
        /// never changes it.
        /// </summary>
        public static bool IsServiceRunning { get; set; } = false;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Must run before FullMatch, which calls the sound service without a null check when it
        /// stops or finishes.
        /// </summary>
        public static void Initialize(IGameSoundService soundService)
        {
            SoundService = soundService;
        }

        /// <summary>
        /// Maps a ticket price level to an attendance change in percentage points, symmetric around
        /// Normal: cheaper tickets add, dearer ones subtract. Any value outside the five levels,
        /// such as a cast integer, throws NotSupportedException.
        /// </summary>
        public static int GetAttendanceBonusPercents(EGameTicketsPrice ticketsPrice)
        {
            switch (ticketsPrice)
            {
                case EGameTicketsPrice.VeryLow: return 30;
                case EGameTicketsPrice.Low: return 15;
                case EGameTicketsPrice.Normal: return 0;
                case EGameTicketsPrice.High: return -15;
                case EGameTicketsPrice.VeryHigh: return -30;
                default: throw new NotSupportedException($"Tickets price value [{ticketsPrice}] is not supported!");
            }
        }

        /// <summary>
        /// Draws a crowd size for the home club's stadium. Capacity percentages are turned into
        /// head counts with PercentsToValue before the random draw.
        /// </summary>
        private static int GenerateClubMatchAttendance(GameClubMatch match)
        {
            var stadiumCapacity = match.HomeClub.StadiumCapacity;

            // Clubs not run by the user draw anywhere between 30 and 100 percent of capacity, and
            // ticket prices play no part.
            if (!match.HomeClub.IsUserClub)
            {
                var minPercents = 30;
                var maxPercents = 100;
                return GameRandomService.Random(
                    minPercents.PercentsToValue(stadiumCapacity),
                    maxPercents.PercentsToValue(stadiumCapacity));
            }

            // User home matches start from the stored base attendance plus the ticket price bonus.
            // Example: base 50 with Low tickets gives 65, so the bounds below become 55 and 90
            // percent.
            var attendancePercents = GameDatabaseService.User.BaseAttendance
                + GetAttendanceBonusPercents(GameDatabaseService.User.TicketsPrice);
            // The lower bound is clamped into 10..75 and the upper into 35..100. Both clamps only
            // rise with attendancePercents and the ranges are ordered, so the lower bound never
            // exceeds the upper. Example: -50 gives 10 and 35, while 200 gives 75 and 100.
            var minAttendancePercents = Math.Min(Math.Max(10, attendancePercents - 10), 75);
            var maxAttendancePercents = Math.Max(Math.Min(100, attendancePercents + 25), 35);
            var minAttendance = minAttendancePercents.PercentsToValue(stadiumCapacity);
            var maxAttendance = maxAttendancePercents.PercentsToValue(stadiumCapacity);
            return GameRandomService.Random(minAttendance, maxAttendance);
        }

        /// <summary>
        /// Builds the order in which formations take turns. Each pass walks tactic times from the
        /// maximum down to the minimum and appends every formation that IsInTime returns for that
        /// time; passes repeat until the list holds exactly matchSize entries.
        /// </summary>
        private static List<int> GetClubMatchFormationsQueue(GameClub club)
        {
            var queue = new List<int>();

            // 65 equals the last minute FullMatch plays: 60 regulation minutes plus 5 of overtime.
            var matchSize = 65;
            var minimumTime = club.MatchTactics.GetMininumTime();
            var maximumTime = club.MatchTactics.GetMaximumTime();
            while (queue.Count < matchSize)
            {
                for (var time = maximumTime; time >= minimumTime; time--)
                {
                    foreach (var formationType in club.MatchTactics.IsInTime(time))
                    {
                        // The break leaves only the inner loop. The for loop keeps running but
                        // adds nothing more, and the while condition then ends the build.
                        if (queue.Count == matchSize)
                        {
                            break;
                        }

                        queue.Add(formationType);
                    }
                }
            }

            return queue;
        }

        /// <summary>
        /// Chooses and resets the players who take part for both clubs and returns them in argument
        /// order. Both branches reset club and player match properties, so the returned players
        /// enter the simulation from reset values.
        /// </summary>
        public static (List<GamePlayer>, List<GamePlayer>) BeforeClubMatch(GameClubMatch clubMatch, GameClub club1, GameClub club2)
        {
            List<GamePlayer> club1MatchPlayers = null;
            // Clubs not run by the user, and every club in automatic mode, get a generated roster,
            // formations and tactics. The user's club in manual mode keeps its own line-up.
            if (!club1.IsUserClub || GameSettingsService.AutomaticMode)
            {
                GameClubService.AutoPopulateRoster(club1);
                club1MatchPlayers = GameClubService.AutoFormationsForClub(club1, false);
                GameClubService.AutoTacticsForClub(club1, clubMatch, false);
                GameClubService.ResetMatchProperties(club1);
                GamePlayerService.ResetMatchProperties(club1MatchPlayers);
            }
            else
            {
                // Only players the user placed in a formation, with an index above zero, take
                // part.
                club1MatchPlayers = GameDatabaseService.GetActiveCurrentPlayerList(club1, false)
                    .Where(x => x.ClubFormationIndex > 0).ToList();
                GameClubService.ResetMatchProperties(club1);
                GamePlayerService.ResetMatchProperties(club1MatchPlayers);
            }

            List<GamePlayer> club2MatchPlayers = null;
            if (!club2.IsUserClub || GameSettingsService.AutomaticMode)
            {
                GameClubService.AutoPopulateRoster(club2);
                club2MatchPlayers = GameClubService.AutoFormationsForClub(club2, false);
                GameClubService.AutoTacticsForClub(club2, clubMatch, false);
                GameClubService.ResetMatchProperties(club2);
                GamePlayerService.ResetMatchProperties(club2MatchPlayers);
            }
            else
            {
                club2MatchPlayers = GameDatabaseService.GetActiveCurrentPlayerList(club2, false)
                    .Where(x => x.ClubFormationIndex > 0).ToList();
                GameClubService.ResetMatchProperties(club2);
                GamePlayerService.ResetMatchProperties(club2MatchPlayers);
            }

            return (club1MatchPlayers, club2MatchPlayers);
        }

        /// <summary>
        /// Applies the consequences of a match beyond the table. The player lists may be omitted,
        /// but the automatic-mode branch reads both, so callers in automatic mode must pass them.
        /// </summary>
        public static void AfterClubMatch(GameClubMatch match,
            List<GamePlayer> club1MatchPlayers = null,
            List<GamePlayer> club2MatchPlayers = null)
        {
            // Ticket income is only booked for the user's home matches.
            if (match.HomeClub.IsUserClub)
            {
                GameFinancesService.AddTicketsMoney(match);
            }

            if (match.HomeClub.IsUserClub || match.AwayClub.IsUserClub)
            {
                GameUserService.UpdateUserBoardHappiness(match);
                GameUserService.UpdateUserBaseAttendance(match);
            }

            // Everything below runs only in automatic mode, where BeforeClubMatch also manages the
            // user's club.
            if (!GameSettingsService.AutomaticMode)
            {
                return;
            }

            // Loan players with bad form
            var transferDeadline = GameLeagueService.GetTransferDeadline(GameDatabaseService.GetLeague(match.HomeClub.League.Id));
            // Roster moves are made only up to and including the transfer deadline of the home
            // club's league.
            if (GameDatabaseService.Constants.CurrentDate <= transferDeadline)
            {
                // The thresholds grow stricter: form of -2 or lower is loaned out, -3 or lower is
                // offered for exchange between the two clubs, and below -4 is fired. A player with
                // form -5 lands in all three lists; players already on loan are left out of each.
                GameTransferService.AutoLoanPlayersWithBadForm(
                    club1MatchPlayers.Where(x => x.Form <= -2 && x.LoanClub == null).ToList());
                GameTransferService.AutoLoanPlayersWithBadForm(
                    club2MatchPlayers.Where(x => x.Form <= -2 && x.LoanClub == null).ToList());

                GameTransferService.AutoExchangePlayersWithBadForm(
                    club1MatchPlayers.Where(x => x.Form <= -3 && x.LoanClub == null).ToList(),
                    club2MatchPlayers.Where(x => x.Form <= -3 && x.LoanClub == null).ToList());

                GameTransferService.AutoFirePlayersWithBadForm(
                    club1MatchPlayers.Where(x => x.Form < -4 && x.LoanClub == null).ToList());
                GameTransferService.AutoFirePlayersWithBadForm(
                    club2MatchPlayers.Where(x => x.Form < -4 && x.LoanClub == null).ToList());
            }
        }

        /// <summary>
        /// Simulates a whole match in one call, without progress reports or delays, and writes the
        /// result, attendance, injuries, standings and player statistics. A match already marked as
        /// played is skipped.
        /// </summary>
        public static void QuickMatch(GameClubMatch match)
        {
            if (match.WasPlayed)
            {
                return;
            }

            List<GamePlayer> club1MatchPlayers;
            List<GamePlayer> club2MatchPlayers;
            // Line-up setup changes shared club state, so it runs under the lock; the simulation
            // and the injury draws below run outside it.
            lock (_locker)
            {
                (club1MatchPlayers, club2MatchPlayers) = BeforeClubMatch(match, match.HomeClub, match.AwayClub);
            }

            // Queues are built after BeforeClubMatch because generated clubs get their tactics
            // there, and the queue reads club.MatchTactics.
            var club1MatchQueue = GetClubMatchFormationsQueue(match.HomeClub);
            var club2MatchQueue = GetClubMatchFormationsQueue(match.AwayClub);

            var quickMatchResult = GameTeamQuickMatchService.SimulateQuickMatch(new GameTeamQuickMatchRequest(true,
                club1MatchPlayers, club1MatchQueue, club2MatchPlayers, club2MatchQueue));

            match.Result = quickMatchResult.MatchResult;
            // Attendance is drawn separately and stored on the simulated result.
            match.Result.Attendance = GenerateClubMatchAttendance(match);

            foreach(var matchPlayer in club1MatchPlayers)
            {
                // Only players with recorded game time can be injured.
                if(matchPlayer.TempGamePlayed == 0)
                {
                    continue;
                }

                GamePlayerService.GenerateInjury(matchPlayer);
                // Injury messages are only stored for players of the user's club; the third
                // argument is 50 minus the player's current condition.
                if (matchPlayer.IsInjured && matchPlayer.CurrentClub.IsUserClub)
                {
                    GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerInjured, "message-player_injured",
                        $"{matchPlayer.Id}", $"{matchPlayer.CurrentClub.Id}", $"{50 - matchPlayer.Condition}");
                }
            }

            foreach (var matchPlayer in club2MatchPlayers)
            {
                if (matchPlayer.TempGamePlayed == 0)
                {
                    continue;
                }

                GamePlayerService.GenerateInjury(matchPlayer);
                if(matchPlayer.IsInjured && matchPlayer.CurrentClub.IsUserClub)
                {
                    GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerInjured, "message-player_injured",
                        $"{matchPlayer.Id}", $"{matchPlayer.CurrentClub.Id}", $"{50 - matchPlayer.Condition}");
                }
            }

            // Standings are written under the lock. A home win needs a strictly higher home score;
            // otherwise the away club is taken as the winner.
            lock (_locker)
            {
                var winner = match.Result.HomeScore > match.Result.AwayScore ? match.HomeClub : match.AwayClub;
                var loser = match.Result.HomeScore > match.Result.AwayScore ? match.AwayClub : match.HomeClub;
                var winnerScore = match.Result.HomeScore > match.Result.AwayScore ? match.Result.HomeScore : match.Result.AwayScore;
                var loserScore = match.Result.HomeScore > match.Result.AwayScore ? match.Result.AwayScore : match.Result.HomeScore;
                var overtime = match.Result.Overtime;

                // Update standings
                if (match.League != null)
                {
                    // Regular-stage rows: the winner gets the first counter in regulation or the
                    // second after overtime, and the loser gets the fourth or the third. The last
                    // argument is 3 for a regulation win, 2 for an overtime win, 1 for an overtime
                    // loss and 0 for a regulation loss.
                    if (match.Type == EGameClubMatch.MainStage)
                    {
                        GameClubStatisticsService.UpdateStatisticsRegular(winner.League, winner,
                            overtime ? 0 : 1,
                            overtime ? 1 : 0,
                            0,
                            0,
                            winnerScore,
                            loserScore,
                            overtime ? 2 : 3);

                        GameClubStatisticsService.UpdateStatisticsRegular(
                            loser.League, loser,
                            0,
                            0,
                            overtime ? 1 : 0,
                            overtime ? 0 : 1,
                            loserScore,
                            winnerScore,
                            overtime ? 1 : 0);
                    }
                    else if (match.Type == EGameClubMatch.Playoff)
                    {
                        // Playoff rows only count one win for the winner and one loss for the
                        // loser.
                        GameClubStatisticsService.UpdateStatisticsPlayoff(winner.League, winner, 1, 0);
                        GameClubStatisticsService.UpdateStatisticsPlayoff(loser.League, loser, 0, 1);
                    }
                    else if (match.Type == EGameClubMatch.Playout)
                    {
                        // Playout games use the same counters and point values as the regular
                        // stage.
                        GameClubStatisticsService.UpdateStatisticsPlayout(winner.League, winner,
                            overtime ? 0 : 1,
                            overtime ? 1 : 0,
                            0,
                            0,
                            winnerScore,
                            loserScore,
                            overtime ? 2 : 3);

                        GameClubStatisticsService.UpdateStatisticsPlayout(loser.League, loser,
                            0,
                            0,
                            overtime ? 1 : 0,
                            overtime ? 0 : 1,
                            loserScore,
                            winnerScore,
                            overtime ? 1 : 0);
                    }
                }
                else if (match.Tournament != EGameClubTournament.ExtraMatches)
                {
                    // Matches without a league are recorded under their tournament, except
                    // ExtraMatches, which update no standings. Tournaments have no playout branch.
                    if (match.Type == EGameClubMatch.MainStage)
                    {
                        GameClubStatisticsService.UpdateStatisticsRegular(match.Tournament, winner,
                            overtime ? 0 : 1,
                            overtime ? 1 : 0,
                            0,
                            0,
                            winnerScore,
                            loserScore,
                            overtime ? 2 : 3);

                        GameClubStatisticsService.UpdateStatisticsRegular(match.Tournament, loser,
                            0,
                            0,
                            overtime ? 1 : 0,
                            overtime ? 0 : 1,
                            loserScore,
                            winnerScore,
                            overtime ? 1 : 0);
                    }
                    else if (match.Type == EGameClubMatch.Playoff)
                    {
                        GameClubStatisticsService.UpdateStatisticsPlayoff(match.Tournament, winner, 1, 0);
                        GameClubStatisticsService.UpdateStatisticsPlayoff(match.Tournament, loser, 0, 1);
                    }
                }
            }

            // Player statistics come from the Temp counters the simulation filled; match types
            // other than the main stage and playoff record none here.
            if(match.Type == EGameClubMatch.MainStage)
            {
                club1MatchPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsRegular(x, x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
                club2MatchPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsRegular(x, x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
            }
            else if(match.Type == EGameClubMatch.Playoff)
            {
                club1MatchPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsPlayoff(x, x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
                club2MatchPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsPlayoff(x, x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
            }

            // AfterClubMatch touches finances, user state and transfers, so it also runs under the
            // lock.
            lock (_locker)
            {
                AfterClubMatch(match, club1MatchPlayers, club2MatchPlayers);
            }
        }

        /// <summary>
        /// Plays a match minute by minute, reporting score and commentary through the optional
        /// progress objects and pacing them with delays. Minute, scores, attendance and shootout
        /// state live on match.Progress, so after a cancellation the next call starts its loops
        /// from the stored minute. Only a finished run sets match.Result and writes standings,
        /// statistics and injuries.
        /// </summary>
        public static async Task FullMatch(GameClubMatch match,
            IProgress<GameTeamMatchScoreProgress> scoreProgress = null,
            IProgress<GameTeamMatchTextProgress> textProgress = null)
        {
            if (match.WasPlayed)
            {
                return;
            }

            // Sound starts only in Detailed mode, but StopMatchSound is called in every mode.
            if (GameSettingsService.MatchType == EGameMatchTypeSettings.Detailed)
            {
                SoundService.PlayMatchSound();
            }

            IsServiceRunning = true;
            ServiceCancellation = new CancellationTokenSource();

            scoreProgress?.Report(new GameTeamMatchScoreProgress(
                    match.Progress.Minute,
                    match.Progress.HomeScore,
                    match.Progress.AwayScore));

            await Task.Delay(100).ConfigureAwait(false);

            var homeMatchQueue = GetClubMatchFormationsQueue(match.HomeClub);
            var awayMatchQueue = GetClubMatchFormationsQueue(match.AwayClub);
            // Attendance is generated on the first call only; a resumed run keeps the stored
            // value, and zero means it has not been set yet.
            match.Progress.Attendance = match.Progress.Attendance == 0 ? GenerateClubMatchAttendance(match) : match.Progress.Attendance;

            var result = new GameMatchResult()
            {
                Attendance = match.Progress.Attendance,
            };

            // Regulation covers minutes 1 to 60. Minute is set before each action, so the action
            // for minute m sees Minute equal to m.
            if (match.Progress.Minute < 60)
            {
                textProgress?.Report(new GameTeamMatchTextProgress());

                for (var minute = match.Progress.Minute; minute < 60; minute++)
                {
                    match.Progress.Minute = minute + 1;
                    await FullMatchAction(match, homeMatchQueue, awayMatchQueue, scoreProgress, textProgress);

                    // In Periods mode the run cancels itself after minutes 20 and 40, which ends
                    // the call at each intermission; calling again resumes from minute 21 or 41.
                    if (GameSettingsService.MatchType == EGameMatchTypeSettings.Periods)
                    {
                        if (match.Progress.Minute == 20 || match.Progress.Minute == 40)
                        {
                            ServiceCancellation.Cancel();
                        }
                    }

                    // On cancellation the current score is reported and the call returns with
                    // IsCompleted still false and no statistics written.
                    if (ServiceCancellation.Token.IsCancellationRequested)
                    {
                        scoreProgress?.Report(new GameTeamMatchScoreProgress(
                            match.Progress.Minute,
                            match.Progress.HomeScore,
                            match.Progress.AwayScore));

                        IsServiceRunning = false;
                        SoundService.StopMatchSound();
                        return;
                    }
                }

                match.Progress.Minute = 60;
            }

            // A completed match skips overtime and shootout. This block runs after regulation,
            // including on resumed calls.
            if (!match.Progress.IsCompleted)
            {
                // Overtime
                if (match.Progress.HomeScore == match.Progress.AwayScore)
                {
                    // A tie after 60 minutes goes to sudden-death overtime: up to five more
                    // actions, stopping at the first goal. The overtime flag is also set on the
                    // result, so standings use overtime points even if a shootout follows.
                    match.Progress.Overtime = true;
                    result.Overtime = true;

                    for (var minute = match.Progress.Minute; minute < 65; minute++)
                    {
                        match.Progress.Minute = minute + 1;
                        var action = await FullMatchAction(match, homeMatchQueue, awayMatchQueue, scoreProgress, textProgress);

                        if (action.IsGoal)
                        {
                            break;
                        }

                        if (ServiceCancellation.Token.IsCancellationRequested)
                        {
                            scoreProgress?.Report(new GameTeamMatchScoreProgress(
                                match.Progress.Minute,
                                match.Progress.HomeScore,
                                match.Progress.AwayScore));

                            IsServiceRunning = false;
                            SoundService.StopMatchSound();
                            return;
                        }
                    }

                    // Minute is forced to 65 even when a goal ended overtime early.
                    match.Progress.Minute = 65;
                }

                // Shootout
                if (match.Progress.HomeScore == match.Progress.AwayScore)
                {
                    // Still tied after overtime, so the match goes to a shootout played in rounds
                    // of two actions, counted by attempt.
                    match.Progress.Shootout = true;
                    result.Shootout = true;

                    // The loop runs at least three rounds and afterwards only while shootout goals
                    // are level, so from round four on, any round that breaks the tie ends it.
                    for (var attempt = 1;
                        match.Progress.HomeShootoutGoals == match.Progress.AwayShootoutGoals || attempt <= 3;
                        attempt++)
                    {
                        // At the start of round three, a lead of two or more ends the shootout.
                        // Example: 2:0 after two rounds stops here, while 1:0 plays on.
                        if(match.Progress.HomeShootoutGoals != match.Progress.AwayShootoutGoals)
                        {
                            if (attempt == 3)
                            {
                                if (Math.Abs(match.Progress.HomeShootoutGoals - match.Progress.AwayShootoutGoals) > 1)
                                {
                                    break;
                                }
                            }
                        }

                        await FullMatchAction(match, homeMatchQueue, awayMatchQueue, scoreProgress, textProgress);

                        // After the first action of round three the shootout stops if the gap
                        // exceeds one or the home side trails, and the second action of that round
                        // is skipped.
                        if (attempt == 3)
                        {
                            if (Math.Abs(match.Progress.HomeShootoutGoals - match.Progress.AwayShootoutGoals) > 1
                                || match.Progress.HomeShootoutGoals < match.Progress.AwayShootoutGoals)
                            {
                                break;
                            }
                        }

                        // Cancellation is checked once per round, after both actions.
                        await FullMatchAction(match, homeMatchQueue, awayMatchQueue, scoreProgress, textProgress);

                        if (ServiceCancellation.Token.IsCancellationRequested)
                        {
                            scoreProgress?.Report(new GameTeamMatchScoreProgress(
                            match.Progress.Minute,
                            match.Progress.HomeScore,
                            match.Progress.AwayScore));

                            IsServiceRunning = false;
                            SoundService.StopMatchSound();
                            return;
                        }
                    }

                    // The shootout winner gets one extra goal on the final score, so winner and
                    // loser can be told apart by score below.
                    match.Progress.HomeScore += match.Progress.HomeShootoutGoals > match.Progress.AwayShootoutGoals ? 1 : 0;
                    match.Progress.AwayScore += match.Progress.HomeShootoutGoals < match.Progress.AwayShootoutGoals ? 1 : 0;
                }

                // Marks regulation, overtime and shootout as done, so a later call goes straight
                // to recording the result.
                match.Progress.IsCompleted = true;
            }

            result.HomeScore = match.Progress.HomeScore;
            result.AwayScore = match.Progress.AwayScore;
            result.HomeShootoutGoals = match.Progress.HomeShootoutGoals;
            result.AwayShootoutGoals = match.Progress.AwayShootoutGoals;
            match.Result = result;

            // Unlike QuickMatch, the participants here are read as every active player placed in a
            // formation, without BeforeClubMatch.
            var homePlayers = GameDatabaseService.GetActiveCurrentPlayerList(match.HomeClub, false).Where(x => x.ClubFormationIndex > 0).ToList();
            var awayPlayers = GameDatabaseService.GetActiveCurrentPlayerList(match.AwayClub, false).Where(x => x.ClubFormationIndex > 0).ToList();

            // Update standings
            var winner = match.Progress.HomeScore > match.Progress.AwayScore ? match.HomeClub : match.AwayClub;
            var loser = match.Progress.HomeScore > match.Progress.AwayScore ? match.AwayClub : match.HomeClub;
            var winnerScore = match.Progress.HomeScore > match.Progress.AwayScore ? match.Progress.HomeScore : match.Progress.AwayScore;
            var loserScore = match.Progress.HomeScore > match.Progress.AwayScore ? match.Progress.AwayScore : match.Progress.HomeScore;
            // Also true for shootout wins, because the overtime flag is set before a shootout
            // starts.
            var overtime = result.Overtime;
            // Standings follow the same rules as in QuickMatch, but without taking the lock.
            if (match.League != null)
            {
                if (match.Type == EGameClubMatch.MainStage)
                {
                    GameClubStatisticsService.UpdateStatisticsRegular(winner.League, winner,
                        overtime ? 0 : 1,
                        overtime ? 1 : 0,
                        0,
                        0,
                        winnerScore,
                        loserScore,
                        overtime ? 2 : 3);

                    GameClubStatisticsService.UpdateStatisticsRegular(
                        loser.League, loser,
                        0,
                        0,
                        overtime ? 1 : 0,
                        overtime ? 0 : 1,
                        loserScore,
                        winnerScore,
                        overtime ? 1 : 0);
                }
                else if (match.Type == EGameClubMatch.Playoff)
                {
                    GameClubStatisticsService.UpdateStatisticsPlayoff(winner.League, winner, 1, 0);
                    GameClubStatisticsService.UpdateStatisticsPlayoff(loser.League, loser, 0, 1);
                }
                else if (match.Type == EGameClubMatch.Playout)
                {
                    GameClubStatisticsService.UpdateStatisticsPlayout(winner.League, winner,
                        overtime ? 0 : 1,
                        overtime ? 1 : 0,
                        0,
                        0,
                        winnerScore,
                        loserScore,
                        overtime ? 2 : 3);

                    GameClubStatisticsService.UpdateStatisticsPlayout(loser.League, loser,
                        0,
                        0,
                        overtime ? 1 : 0,
                        overtime ? 0 : 1,
                        loserScore,
                        winnerScore,
                        overtime ? 1 : 0);
                }
            }
            else if (match.Tournament != EGameClubTournament.ExtraMatches)
            {
                if (match.Type == EGameClubMatch.MainStage)
                {
                    GameClubStatisticsService.UpdateStatisticsRegular(match.Tournament, winner,
                        overtime ? 0 : 1,
                        overtime ? 1 : 0,
                        0,
                        0,
                        winnerScore,
                        loserScore,
                        overtime ? 2 : 3);

                    GameClubStatisticsService.UpdateStatisticsRegular(match.Tournament, loser,
                        0,
                        0,
                        overtime ? 1 : 0,
                        overtime ? 0 : 1,
                        loserScore,
                        winnerScore,
                        overtime ? 1 : 0);
                }
                else if (match.Type == EGameClubMatch.Playoff)
                {
                    GameClubStatisticsService.UpdateStatisticsPlayoff(match.Tournament, winner, 1, 0);
                    GameClubStatisticsService.UpdateStatisticsPlayoff(match.Tournament, loser, 0, 1);
                }
            }

            // Update players statistics
            if (match.Type == EGameClubMatch.MainStage)
            {
                homePlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsRegular(x,
                    x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
                awayPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsRegular(x,
                    x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
            }
            else if (match.Type == EGameClubMatch.Playoff)
            {
                homePlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsPlayoff(x,
                    x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
                awayPlayers.ForEach(x => GamePlayerStatisticsService.UpdateStatisticsPlayoff(x,
                    x.TempGamePlayed, x.TempGoals, x.TempAssists, x.TempShootsAgain, x.TempGoalsAgain));
            }

            // Injuries are drawn only for players with recorded game time, as in QuickMatch.
            foreach (var matchPlayer in homePlayers)
            {
                if (matchPlayer.TempGamePlayed == 0)
                {
                    continue;
                }

                GamePlayerService.GenerateInjury(matchPlayer);
                if (matchPlayer.IsInjured && matchPlayer.CurrentClub.IsUserClub)
                {
                    GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerInjured, "message-player_injured",
                        $"{matchPlayer.Id}", $"{matchPlayer.CurrentClub.Id}", $"{50 - matchPlayer.Condition}");
                }
            }

            foreach (var matchPlayer in awayPlayers)
            {
                if (matchPlayer.TempGamePlayed == 0)
                {
                    continue;
                }

                GamePlayerService.GenerateInjury(matchPlayer);
                if (matchPlayer.IsInjured && matchPlayer.CurrentClub.IsUserClub)
                {
                    GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerInjured, "message-player_injured",
                        $"{matchPlayer.Id}", $"{matchPlayer.CurrentClub.Id}", $"{50 - matchPlayer.Condition}");
                }
            }

            // Minute -1 tells the score listener that the run is finished.
            scoreProgress?.Report(new GameTeamMatchScoreProgress(
                -1, // End of service
                match.Progress.HomeScore,
                match.Progress.AwayScore));

            IsServiceRunning = false;
            SoundService.StopMatchSound();
        }

        /// <summary>
        /// Simulates one action and applies its effects to match.Progress and the players' Temp
        /// counters, with the reports and pauses that the current match type calls for. Returns the
        /// action so the overtime loop can stop on a goal.
        /// </summary>
        private static async Task<GameTeamMatchAction> FullMatchAction(GameClubMatch match,
            List<int> homeMatchQueue,
            List<int> awayMatchQueue,
            IProgress<GameTeamMatchScoreProgress> scoreProgress = null,
            IProgress<GameTeamMatchTextProgress> textProgress = null)
        {
            scoreProgress?.Report(new GameTeamMatchScoreProgress(
                match.Progress.Minute,
                match.Progress.HomeScore,
                match.Progress.AwayScore));

            // The simulation runs on a thread-pool task, and ConfigureAwait(false) lets the rest
            // of the method continue off the caller's thread.
            var action = await Task.Run(() =>
                GameTeamFullMatchService.SimulateTeamAction(match, homeMatchQueue, awayMatchQueue))
                .ConfigureAwait(false);
            // Every action outside the shootout counts as a shot against the goalie returned with
            // it.
            if (!match.Progress.Shootout)
            {
                action.Goalie.TempShootsAgain++;
            }

            // Only key actions carry commentary, shootout attempts and goals; other actions change
            // only condition and the score report.
            if (action.IsKey)
            {
                if (GameSettingsService.MatchType == EGameMatchTypeSettings.Detailed)
                {
                    // Action messages before action
                    for (var i = 0; i < action.Messages.Count; i++)
                    {
                        var message = action.Messages[i];
                        if (string.IsNullOrEmpty(message.Text))
                        {
                            continue;
                        }

                        textProgress?.Report(new GameTeamMatchTextProgress(
                            message.Club, message.Text, false));
                        // The delay per message follows MatchMessagesSpeed, from 4500 ms for
                        // VerySlow down to 500 ms for VeryFast; an unlisted speed falls back to 1
                        // ms.
                        var delay = 1;
                        switch (GameSettingsService.MatchMessagesSpeed)
                        {
                            case EGameMatchMessagesSpeedSettings.VerySlow: delay = 4500; break;
                            case EGameMatchMessagesSpeedSettings.Slow: delay = 3500; break;
                            case EGameMatchMessagesSpeedSettings.Normal: delay = 2500; break;
                            case EGameMatchMessagesSpeedSettings.Fast: delay = 1500; break;
                            case EGameMatchMessagesSpeedSettings.VeryFast: delay = 500; break;
                        }
                        await Task.Delay(delay).ConfigureAwait(false);
                    }
                }

                // Each key shootout action counts as an attempt for the attacking club.
                if (match.Progress.Shootout)
                {
                    match.Progress.HomeShootoutAttempts += action.AttackersClub.Id == match.HomeClub.Id ? 1 : 0;
                    match.Progress.AwayShootoutAttempts += action.AttackersClub.Id == match.AwayClub.Id ? 1 : 0;
                }

                // Regular goals raise the score and credit the scorer, up to two assistants and
                // the conceding goalie; shootout goals only raise the shootout tally.
                if (action.IsGoal)
                {
                    if (!match.Progress.Shootout)
                    {
                        match.Progress.HomeScore += action.AttackersClub.Id == match.HomeClub.Id ? 1 : 0;
                        match.Progress.AwayScore += action.AttackersClub.Id == match.AwayClub.Id ? 1 : 0;
                        action.Scorer.TempGoals++;
                        if (action.Assistant1 != null)
                        {
                            action.Assistant1.TempAssists++;
                        }

                        if (action.Assistant2 != null)
                        {
                            action.Assistant2.TempAssists++;
                        }

                        action.Goalie.TempGoalsAgain++;
                    }
                    else
                    {
                        match.Progress.HomeShootoutGoals += action.AttackersClub.Id == match.HomeClub.Id ? 1 : 0;
                        match.Progress.AwayShootoutGoals += action.AttackersClub.Id == match.AwayClub.Id ? 1 : 0;
                    }

                    // In Detailed mode a goal plays the goal sound and shows the first flying-puck
                    // message. It then shows the scorer line with the score and clears the text
                    // before match sound resumes.
                    if (GameSettingsService.MatchType == EGameMatchTypeSettings.Detailed)
                    {
                        SoundService.PlayGoalSound();

                        // Give punct message
                        var goalMessage = GameTeamFullMatchService.GetMessagesForTeamAction(action,
                            "action-flying_puck-main_flow").FirstOrDefault();
                        textProgress?.Report(new GameTeamMatchTextProgress(action.AttackersClub,
                            goalMessage.Text, true));
                        // The pauses add up to 5100 ms per shown goal: 2600, then 2400, then 100.
                        await Task.Delay(2600).ConfigureAwait(false);

                        // Shootout scorers without assistants are shown with the shootout tally;
                        // lines with assistants show the regular score.
                        if (action.Assistant1 == null && action.Assistant2 == null)
                        {
                            if (!match.Progress.Shootout)
                            {
                                textProgress?.Report(new GameTeamMatchTextProgress(action.AttackersClub,
                                    $"{action.Scorer.NameAndSurname} {match.Progress.HomeScore}:{match.Progress.AwayScore}", false));
                            }
                            else
                            {
                                textProgress?.Report(new GameTeamMatchTextProgress(action.AttackersClub,
                                    $"{action.Scorer.NameAndSurname} {match.Progress.HomeShootoutGoals}:{match.Progress.AwayShootoutGoals}", false));
                            }
                        }
                        else if (action.Assistant1 != null && action.Assistant2 == null)
                        {
                            textProgress?.Report(new GameTeamMatchTextProgress(action.AttackersClub,
                                $"{action.Scorer.NameAndSurname} ({action.Assistant1.NameAndSurname}) {match.Progress.HomeScore}:{match.Progress.AwayScore}", false));
                        }
                        else
                        {
                            textProgress?.Report(new GameTeamMatchTextProgress(action.AttackersClub,
                                $"{action.Scorer.NameAndSurname} ({action.Assistant1.NameAndSurname}, {action.Assistant2.NameAndSurname}) {match.Progress.HomeScore}:{match.Progress.AwayScore}", false));
                        }

                        await Task.Delay(2400).ConfigureAwait(false);
                        textProgress?.Report(new GameTeamMatchTextProgress());
                        await Task.Delay(100).ConfigureAwait(false);
                        SoundService.PlayMatchSound();
                    }
                }
            }

            // Condition changes only for regulation and overtime actions, for the players in each
            // side's formation for this action.
            if(!match.Progress.Shootout)
            {
                GamePlayerService.UpdatePlayersMatchCondition(action.HomeFormationPlayers);
                GamePlayerService.UpdatePlayersMatchCondition(action.AwayFormationPlayers);
            }

            // Outside the Instant and Periods modes, and only when a score listener is given, each
            // action ends with a score report, a cleared text line and a 250 ms pause.
            if (scoreProgress != null
                && GameSettingsService.MatchType != EGameMatchTypeSettings.Instant
                && GameSettingsService.MatchType != EGameMatchTypeSettings.Periods)
            {
                scoreProgress?.Report(new GameTeamMatchScoreProgress(
                    match.Progress.Minute,
                    match.Progress.HomeScore,
                    match.Progress.AwayScore));

                textProgress?.Report(new GameTeamMatchTextProgress());
                await Task.Delay(250).ConfigureAwait(false);
            }

            return action;
        }

        #endregion Methods
    }
}
