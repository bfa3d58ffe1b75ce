/*
 * Drives the game's services the way its screens would, then checks the results: saving and
 * loading, the options file, day-by-day Continue, a live match, the season change and the message
 * list. All of the state lives in static services, so each test either starts a fresh game through
 * NewGame.Start or loads the shared SeasonEnd save. Any process-wide setting a test changes is put
 * back in a finally block. SeasonEnd plays one whole season the first time any test calls Load and
 * writes it to a temporary file; every later Load rereads that file, so the season-end tests all
 * begin from the same state. Recorder collects the progress reports sent by a live match and by
 * the day's other matches, and MessageItem rebuilds each message's text and link target for
 * checking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Language;
using ELBELIA.RT.Services.Match;
using ELBELIA.RT.Services.Settings;
using ELBELIA.RT.Services.Sound;
using ELBELIA.Services;
using ELBELIA.UI;
using Xunit;

namespace HM.Tests
{
    // Jobs 3-5 and 7-10: saves, options, the day flow, the live match, the season's end and the messages.
    // One season is played once (SeasonEnd) and kept as a save at its last day; jobs 7, 9 and 10 load it.
    public class FlowJobTests : IClassFixture<FlowJobTests.SeasonEnd>
    {
        /// <summary>
        /// Supplied by xUnit through IClassFixture, so one SeasonEnd serves the whole class and the
        /// season is played at most once, however many tests load it.
        /// </summary>
        private readonly SeasonEnd _seasonEnd;

        public FlowJobTests(SeasonEnd seasonEnd)
        {
            _seasonEnd = seasonEnd;
        }

        [Fact]
        public void Job03_LoadingASavedGameBringsBackTheUsersClubAndDate()
        {
            // Takes the lowest-Id club of the first non-NHL league; the NHL game started over it
            // later proves that loading really replaces the running game.
            NewGame.Start(() => FirstClub(GameDatabaseService.GetLeagueList().First(x => !x.IsNHL)));
            // Kept so the finally block can put back the process-wide language.
            var language = GameSettingsService.Language;
            // Every file written here goes into this list, so the finally block deletes it even
            // when an assertion fails.
            var saved = new List<string>();
            try
            {
                // App startup: GameSettingsService.Load sets the language (the first available one without Settings.ini)
                GameSettingsService.Language = GameSettingsService.GetAvailableLanguages()[0];
                // Two days in, so the saved date differs from a new game's first date and the
                // reload cannot pass by starting over.
                NewGame.NextDay();
                NewGame.NextDay();
                var club = GameDatabaseService.User.Club;
                var date = GameDatabaseService.Constants.CurrentDate;
                // Sorted ids, so the comparison after loading does not depend on the order the
                // list comes back in.
                var roster = GameDatabaseService.GetActiveContractPlayerList(club, true).Select(x => x.Id).OrderBy(x => x).ToList();
                saved.Add(Path.Combine(GameDatabaseService.DEFAULT_SAVES_PATH, GameDatabaseService.GetDefaultFileName(false)));
                GameDatabaseService.SaveDatabaseToFile(saved[0]);
                saved.Add(Path.Combine(GameDatabaseService.DEFAULT_SAVES_PATH, "Broken save.save"));
                // Text that is not a save, placed beside the real one so the list shows it and the
                // compatibility check has to reject it.
                File.WriteAllText(saved[1], "not a game");

                // Another game is on when the player opens Load Game
                NewGame.Start(() => FirstClub(GameDatabaseService.GetLeagueList().First(x => x.IsNHL)));
                // The running game now belongs to a different club, so the checks after the load
                // can only pass if the file's game replaced it.
                Assert.NotEqual(club.Id, GameDatabaseService.User.Club.Id);

                // MainSaveLoadScreenModel(Load): the saves list, one item per file
                var items = GameDatabaseService.GetDatabaseFileList().Select(x => Path.GetFileNameWithoutExtension(x.Name)).ToList();
                Assert.Contains("Broken save", items);
                // Exactly one item has the default file name, and that name carries the club's
                // current name.
                var fileName = Assert.Single(items, x => x == Path.GetFileNameWithoutExtension(saved[0]));
                Assert.Contains(club.CurrentName, fileName);

                // The broken file's item: not compatible, nothing loaded
                Assert.False(GameDatabaseService.IsDatabaseFileCompatible(Path.Combine("Saves", "Broken save" + ".save")));

                // The saved game's item: MainSaveLoadScreen_SavesControl_ItemControlModel.LoadButtonClickAction
                Assert.True(GameDatabaseService.IsDatabaseFileCompatible(Path.Combine("Saves", fileName + ".save")));
                GameDatabaseService.LoadDatabaseFromFile(Path.Combine("Saves", fileName + ".save"));
                // Clears the match service's running flag right after the load, so the reloaded
                // game starts with no match marked as running.
                GameClubMatchService.IsServiceRunning = false;

                Assert.Equal(club.Id, GameDatabaseService.User.Club.Id);
                Assert.True(GameDatabaseService.User.Club.IsUserClub);
                Assert.Equal("Ivan Hlinka", GameDatabaseService.User.NameAndSurname);
                Assert.Equal(date, GameDatabaseService.Constants.CurrentDate);
                // The same sorted contract roster as before the save, read from the loaded club.
                Assert.Equal(roster, GameDatabaseService.GetActiveContractPlayerList(GameDatabaseService.User.Club, true).Select(x => x.Id).OrderBy(x => x));
                // The reloaded game still has the club's schedule for the current season.
                Assert.NotEmpty(GameDatabaseService.GetClubMatchList(GameDatabaseService.User.Club.League, GameDatabaseService.User.Club, GameDatabaseService.Constants.CurrentSeasonYear));
            }
            finally
            {
                GameSettingsService.Language = language;
                // Removes both the real save and the broken file.
                saved.ForEach(File.Delete);
            }
        }

        [Fact]
        public void Job04_SavingOverwritingDeletingAndTheMonthlyAutosave()
        {
            NewGame.Start(() => FirstClub(GameDatabaseService.GetLeagueList().First(x => x.IsNHL)));
            // Tracks every path written, autosaves included, for cleanup in finally.
            var created = new List<string>();
            try
            {
                // Toolbar SaveGame -> MainSaveLoadScreenModel.SaveButtonClickAction
                var first = Path.Combine("Saves", GameDatabaseService.GetDefaultFileName(false));
                created.Add(first);
                // The default name with false is the ordinary save's name; the list must show that
                // file right away.
                GameDatabaseService.SaveDatabaseToFile(first);
                Assert.Contains(GameDatabaseService.GetDatabaseFileList(), x => x.Name == Path.GetFileName(first));

                // A day later the player overwrites that save: the item's SaveButtonClickAction
                NewGame.NextDay();
                // Single means exactly one list entry has that file name; its name without
                // extension is what the screen item holds.
                var item = Path.GetFileNameWithoutExtension(GameDatabaseService.GetDatabaseFileList().Single(x => x.Name == Path.GetFileName(first)).Name);
                // Overwriting is delete-then-save: the old file goes first, then the game is saved
                // under the new default name.
                if (File.Exists(Path.Combine("Saves", item + ".save")))
                {
                    File.Delete(Path.Combine("Saves", item + ".save"));
                }
                // A day has passed, so the default name is expected to differ from the first one;
                // the NotEqual check below relies on this.
                var second = Path.Combine("Saves", GameDatabaseService.GetDefaultFileName(false));
                created.Add(second);
                GameDatabaseService.SaveDatabaseToFile(second);

                Assert.NotEqual(first, second);
                // After the overwrite the first file is gone from disk and from the list, and the
                // second one loads as compatible.
                Assert.False(File.Exists(first));
                Assert.DoesNotContain(GameDatabaseService.GetDatabaseFileList(), x => x.Name == Path.GetFileName(first));
                Assert.True(GameDatabaseService.IsDatabaseFileCompatible(second));

                // The item's DeleteButtonClickAction
                item = Path.GetFileNameWithoutExtension(second);
                // Deleting uses the same existence check and delete, after which the list no
                // longer shows the second save.
                if (File.Exists(Path.Combine("Saves", item + ".save")))
                {
                    File.Delete(Path.Combine("Saves", item + ".save"));
                }
                Assert.DoesNotContain(GameDatabaseService.GetDatabaseFileList(), x => x.Name == Path.GetFileName(second));

                // Continue into August, then September: BeforeDay on a month's first day autosaves over the previous autosave
                var autosaves = new List<string>();
                // Goes day by day until the date reaches month 9, day 1 of the season year;
                // starting in July, this passes two month starts, month 8 and month 9.
                while (GameDatabaseService.Constants.CurrentDate < new DateTime(GameDatabaseService.Constants.CurrentSeasonYear, 9, 1))
                {
                    NewGame.NextDay();
                    // Only a month's first day produces an autosave; its expected path comes from
                    // GetDefaultFileName(true).
                    if (GameDatabaseService.Constants.CurrentDate.Day == 1)
                    {
                        var autosave = Path.Combine("Saves", GameDatabaseService.GetDefaultFileName(true));
                        created.Add(autosave);
                        autosaves.Add(autosave);
                        // Exactly one AutoSave entry is in the list, and it is the new one, so the
                        // previous autosave was replaced, not kept.
                        Assert.Equal(new[] { Path.GetFileName(autosave) }, GameDatabaseService.GetDatabaseFileList().Select(x => x.Name).Where(x => x.Contains("AutoSave")));
                    }
                }

                Assert.Equal(2, autosaves.Count);
                // The month-8 autosave is gone from disk once the month-9 one has been written.
                Assert.False(File.Exists(autosaves[0]));
                Assert.True(GameDatabaseService.IsDatabaseFileCompatible(autosaves[1]));
                var club = GameDatabaseService.User.Club.Id;
                // Loading the last autosave lands on month 9, day 1 with the same user club.
                GameDatabaseService.LoadDatabaseFromFile(autosaves[1]);
                Assert.Equal(new DateTime(GameDatabaseService.Constants.CurrentSeasonYear, 9, 1), GameDatabaseService.Constants.CurrentDate);
                Assert.Equal(club, GameDatabaseService.User.Club.Id);
            }
            finally
            {
                // Only files still present are deleted, since the steps above already removed some
                // of them.
                created.Where(File.Exists).ToList().ForEach(File.Delete);
            }
        }

        [Fact]
        public void Job05_ChangedOptionsAreSavedAndReadBack()
        {
            // Makes the relative Settings.ini path used here point at the test output folder.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            var settingsFile = "Settings.ini";
            // Null records that no file existed, so finally deletes the new file instead of
            // writing old contents back.
            var previousFile = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
            // A tuple of all six settings, assigned back as a whole in the finally block.
            var previous = (GameSettingsService.Language, GameSettingsService.Currency, GameSettingsService.FullScreen, GameSettingsService.Sound, GameSettingsService.MatchType, GameSettingsService.MatchMessagesSpeed);
            try
            {
                // MainOptionsScreenModel: the options the player picks (their Value ints), then SaveButtonClickAction
                var selectedLanguageOption = (int)GameSettingsService.GetAvailableLanguages().Last();
                var selectedCurrencyOption = (int)EGameCurrencySettings.USD;
                var selectedFullScreenOption = 0;
                var selectedSoundOption = 0;
                var selectedMatchTypeOption = (int)EGameMatchTypeSettings.Periods;
                var selectedMatchMessagesSpeedOption = (int)EGameMatchMessagesSpeedSettings.VeryFast;

                GameSettingsService.Language = (EGameLanguage)selectedLanguageOption;
                GameSettingsService.Currency = (EGameCurrencySettings)selectedCurrencyOption;
                GameSettingsService.FullScreen = (selectedFullScreenOption == 1);
                GameSettingsService.Sound = (selectedSoundOption == 1);
                GameSettingsService.MatchType = (EGameMatchTypeSettings)selectedMatchTypeOption;
                GameSettingsService.MatchMessagesSpeed = (EGameMatchMessagesSpeedSettings)selectedMatchMessagesSpeedOption;
                GameSettingsService.Save();

                // The next start of the game (App.Application_Startup) reads Settings.ini
                GameSettingsService.Language = EGameLanguage.NotSet;
                GameSettingsService.Currency = EGameCurrencySettings.EUR;
                GameSettingsService.FullScreen = true;
                GameSettingsService.Sound = true;
                GameSettingsService.MatchType = EGameMatchTypeSettings.Short;
                GameSettingsService.MatchMessagesSpeed = EGameMatchMessagesSpeedSettings.Normal;
                GameSettingsService.Load();

                // MainOptionsScreenModel.InitializeModel shows them selected again
                Assert.Equal(selectedLanguageOption, (int)GameSettingsService.Language);
                Assert.Equal(selectedCurrencyOption, (int)GameSettingsService.Currency);
                // Maps the bool back to the option int: true gives 1, false gives 0.
                Assert.Equal(selectedFullScreenOption, GameSettingsService.FullScreen != false ? 1 : 0);
                Assert.Equal(selectedSoundOption, GameSettingsService.Sound != false ? 1 : 0);
                Assert.Equal(selectedMatchTypeOption, (int)GameSettingsService.MatchType);
                Assert.Equal(selectedMatchMessagesSpeedOption, (int)GameSettingsService.MatchMessagesSpeed);
                // The suffix follows the loaded currency: USD gives "$".
                Assert.Equal("$", GameSettingsService.CurrencySuffix);
            }
            finally
            {
                // Puts the file back as it was, or removes it if there was none, then restores the
                // in-memory settings.
                if (previousFile == null) File.Delete(settingsFile); else File.WriteAllText(settingsFile, previousFile);
                (GameSettingsService.Language, GameSettingsService.Currency, GameSettingsService.FullScreen, GameSettingsService.Sound, GameSettingsService.MatchType, GameSettingsService.MatchMessagesSpeed) = previous;
            }
        }

        [Fact]
        public void Job07_ContinuePlaysAWholeSeasonAndRollsIntoTheNext()
        {
            // Loads the shared season at its last day; the first call in the process plays that
            // season.
            _seasonEnd.Load();
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            var user = GameDatabaseService.User.Club;
            // Read once here; the checks on the world champion, sponsor offers and first draft
            // pick all use this list.
            var messages = GameDatabaseService.GetUserMessageList();

            // Quick matches and playoffs: every league match played, the tables count them, one champion per league
            foreach (var league in GameDatabaseService.GetLeagueList())
            {
                var matches = GameDatabaseService.GetClubMatchList(league, season);
                // The failure text names the league, date and type of any match left unplayed.
                Assert.All(matches, x => Assert.True(x.WasPlayed, $"{league.NameUSA} {x.Date:d} {x.Type} not played"));
                var table = GameDatabaseService.GetClubStatisticsList(league, season);
                // One table row per club in the league.
                Assert.Equal(GameDatabaseService.GetClubList(league).Count, table.Count);
                // GP counts only MainStage matches, so a club with 40 main-stage games and 7
                // playoff games must show GP 40.
                Assert.All(table, x => Assert.Equal(matches.Count(m => m.Type == EGameClubMatch.MainStage && (m.HomeClub.Id == x.Club.Id || m.AwayClub.Id == x.Club.Id)), x.GP));
                Assert.Single(table, x => x.IsWinner);
                Assert.Single(table, x => x.IsRunnerUp);
                Assert.Single(table, x => x.IsThird);
                // Some player in the league has regular-season games recorded.
                Assert.True(GameDatabaseService.GetPlayerStatisticsList(league, season).Sum(x => x.R_GP) > 0);
            }

            // Champions League (the user's club plays it) and World Championship
            var championsLeague = GameDatabaseService.GetClubStatisticsList(EGameClubTournament.ChampionsLeague, season);
            Assert.Single(championsLeague, x => x.IsWinner);
            // The user's club played at least 6 Champions League games.
            Assert.True(championsLeague.Single(x => x.Club.Id == user.Id).GP >= 6);
            // Only the WorldChampionship_Group_AB rows are searched for the single first-placed
            // nation, whose id the winner message carries.
            var worldChampionship = GameDatabaseService.GetNationStatisticsList(season).Where(x => x.Tournament == EGameNationTournament.WorldChampionship_Group_AB).ToList();
            var worldChampion = Assert.Single(worldChampionship, x => x.IsFirst);
            Assert.Contains(messages, x => x.Type == EGameUserMessageType.WorldChampionshipWinner && x.Parameters[0] == worldChampion.Nation.Id);
            Assert.All(GameDatabaseService.GetNationMatchList(season), x => Assert.True(x.WasPlayed));

            // Continue stopped on each of the user's matches, the transfer deadline, new sponsor offers and the season's last day, nowhere else
            var userMatchDays = GameDatabaseService.GetClubMatchList(user, season, true).Select(x => x.Date).ToHashSet();
            var sponsorOfferDays = messages.Where(x => x.Type == EGameUserMessageType.SponsorOffer).Select(x => x.Date).ToHashSet();
            var deadline = GameLeagueService.GetTransferDeadline(user.League);
            var stops = _seasonEnd.Stops;
            // Assert.Subset takes the superset first, so every user match day must be among the
            // stops.
            Assert.Subset(stops.ToHashSet(), userMatchDays);
            Assert.Contains(deadline, stops);
            Assert.Equal(GameDatabaseService.Constants.CurrentDate, stops.Last());
            // Any other stop must be a sponsor-offer day, the deadline or the final stop; a stray
            // stop fails with its date.
            Assert.All(stops, x => Assert.True(userMatchDays.Contains(x) || sponsorOfferDays.Contains(x) || x == deadline || x == stops.Last(), $"stopped on {x:d}"));

            // Sponsors: offers came, the user signed them, they pay; nothing expired is left
            Assert.NotEmpty(sponsorOfferDays);
            Assert.Empty(GameDatabaseService.GetUserSponsorOfferList(true));
            Assert.Empty(GameDatabaseService.GetUserSponsorContractList(true));
            var diary = GameDatabaseService.GetUserFinancesDiaryList(season);
            // The season's finance diary shows positive sponsor income in total.
            Assert.True(diary.Where(x => x.Type == EGameFinancesDiary.Sponsors).Sum(x => x.Money) > 0);

            // Facilities: the one the user built when the money allowed it stands after its upgrade date
            Assert.NotNull(_seasonEnd.FacilityOrdered);
            // The order date plus the level-1 Fitness build time must not be later than today; for
            // example, an order on day X with a 30-day build needs X+30 at the latest.
            Assert.True(_seasonEnd.FacilityOrdered.Value.AddDays(GameFacilityService.GetFacilityUpgradeDurationInDays(EGameFacility.Fitness, 1)) <= GameDatabaseService.Constants.CurrentDate);
            // The Fitness facility stands at level 1 in slot 1, and no upgrade is left pending.
            Assert.Contains(user.Facilities, x => x.Type == EGameFacility.Fitness && x.Level == 1 && x.Slot == 1);
            Assert.Empty(user.FacilitiesUpgrade);

            // Monthly finances: a history entry on every month's first day but the season's, wages paid every month but July
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12 }, GameDatabaseService.GetUserFinancesHistoryList(season).Select(x => x.Month).OrderBy(x => x));
            // Distinct months, since wages can appear more than once in a month; month 7 is the
            // one left out.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8, 9, 10, 11, 12 }, diary.Where(x => x.Type == EGameFinancesDiary.Wages).Select(x => x.Month).Distinct().OrderBy(x => x));

            // Loans happened, none after the transfer deadline
            var loans = GameDatabaseService.GetActiveOrPassivePlayerList().SelectMany(GameDatabaseService.GetPlayerTransferHistory)
                .Where(x => x.Type == EGamePlayerTransferHistory.SendToLoan || x.Type == EGamePlayerTransferHistory.SendToFarm)
                .Where(x => x.Date >= new DateTime(season, 7, 1)).ToList();
            // AfterClubMatch checks the deadline of the match's league, so an AHL player may go to a European club after that club's own deadline
            Assert.NotEmpty(loans);
            // The maximum over each league's deadline, so a loan is accepted up to the latest
            // deadline of any league.
            var lastDeadline = GameDatabaseService.GetLeagueList().Max(GameLeagueService.GetTransferDeadline);
            Assert.All(loans, x => Assert.True(x.Date <= lastDeadline, $"loan on {x.Date:d} to {x.Club.NameUSA}"));

            // The draft day: every pick of the season used, its first pick announced
            var nhl = GameDatabaseService.GetLeagueList().Single(x => x.IsNHL);
            // No draft pick of this season is left unused.
            Assert.Empty(GameDatabaseService.GetDraftPickList(season));
            var drafted = GameDatabaseService.GetActiveOrPassivePlayerList().Where(x => x.DraftSeasonYear == season).ToList();
            // Seven drafted players per NHL club; with 32 clubs that is 224.
            Assert.Equal(GameDatabaseService.GetClubList(nhl).Count * 7, drafted.Count);
            // The first pick is round 1, position 1, and a FirstDraftPick message carries its id.
            var firstPick = drafted.Single(x => x.DraftRound == 1 && x.DraftPosition == 1);
            Assert.Contains(messages, x => x.Type == EGameUserMessageType.FirstDraftPick && x.Parameters[0] == firstPick.Id);

            // 1 July: Continue once more (the app in automatic mode does not stop at the change-club screen)
            var contracts = GameDatabaseService.GetActivePlayerList().ToDictionary(x => x.Id, x => (x.ContractYears, x.ContractClub?.Id));
            // Automatic mode is on only for this one step and is turned off in finally, since it
            // is a process-wide setting.
            GameSettingsService.AutomaticMode = true;
            try
            {
                NewGame.NextDay();
            }
            finally
            {
                GameSettingsService.AutomaticMode = false;
            }

            var next = GameDatabaseService.Constants.CurrentSeasonYear;
            // One Continue moved the game into the next season year.
            Assert.Equal(season + 1, next);

            // Contracts run a year down; the ones that ended leave their players free
            // (first-round picks bought by their NHL club start a rookie contract instead)
            var players = GameDatabaseService.GetActivePlayerList().Where(x => contracts.ContainsKey(x.Id) && contracts[x.Id].Item2 == x.ContractClub?.Id).ToList();
            // A contract of 2 or more years loses one: 3 becomes 2, and 2 becomes 1.
            Assert.All(players.Where(x => contracts[x.Id].ContractYears >= 2), x => Assert.Equal(contracts[x.Id].ContractYears - 1, x.ContractYears));
            // A contract at 1 that is now 0 has ended; its wage is 0, and Subset requires each of
            // these players to be in the free-player list.
            var expired = players.Where(x => contracts[x.Id].ContractYears == 1 && x.ContractYears == 0).ToList();
            Assert.NotEmpty(expired);
            Assert.All(expired, x => Assert.Equal(0, x.ContractWage));
            Assert.Subset(GameDatabaseService.GetFreePlayerList().Select(x => x.Id).ToHashSet(), expired.Select(x => x.Id).ToHashSet());
            // No player is still on a Loan after the change.
            Assert.DoesNotContain(GameDatabaseService.GetActivePlayerList(), x => x.LoanType == EGameLoan.Loan);

            // The new season is scheduled, with empty tables and statistics of the new season year
            foreach (var league in GameDatabaseService.GetLeagueList())
            {
                var matches = GameDatabaseService.GetClubMatchList(league, next);
                Assert.NotEmpty(matches);
                Assert.All(matches, x => Assert.False(x.WasPlayed));
                var table = GameDatabaseService.GetClubStatisticsList(league, next);
                Assert.Equal(GameDatabaseService.GetClubList(league).Count, table.Count);
                Assert.All(table, x => Assert.Equal(0, x.GP));
                // Every club in the new table appears as home club in at least one new-season
                // match.
                Assert.All(table, x => Assert.Contains(matches, m => m.HomeClub.Id == x.Club.Id));
            }
            Assert.NotEmpty(GameDatabaseService.GetClubStatisticsList(EGameClubTournament.ChampionsLeague, next));
            Assert.NotEmpty(GameDatabaseService.GetNationStatisticsList(next));
            Assert.NotEmpty(GameDatabaseService.GetPlayerStatisticsList(user.League, user, next));
            Assert.Contains(GameDatabaseService.GetUserStatisticsList(), x => x.ClubStatistics.SeasonYear == next && x.ClubStatistics.Club.Id == user.Id);
            // Draft picks already exist for two seasons beyond the new one.
            Assert.NotEmpty(GameDatabaseService.GetDraftPickList(next + 2));
        }

        [Fact]
        public async Task Job08_TheUsersMatchIsPlayedLiveAndCounted()
        {
            NewGame.Start(() => FirstClub(GameDatabaseService.GetLeagueList().First(x => !x.IsNHL)));
            // A silent sound service goes to Initialize, so the match service runs without audio.
            GameClubMatchService.Initialize(new NewGame.SilentSound()); // AppWindow: GameClubMatchService.Initialize(new GameSoundService())
            // Kept so finally can restore the player's match-type option.
            var matchType = GameSettingsService.MatchType;
            try
            {
                GameSettingsService.MatchType = EGameMatchTypeSettings.Periods; // the player's option (job 5): the match pauses after each period
                var match = NewGame.RunToUserMatch();
                var user = GameDatabaseService.User.Club;
                // The opponent is whichever side is not the user's club.
                var opponent = match.HomeClub.IsUserClub ? match.AwayClub : match.HomeClub;

                // ToolbarModel.BigButtonClickAction: the lines are not set, so the Tactics screen first
                Assert.NotEmpty(GameValidationService.ValidateUserClubRoster().Concat(GameValidationService.ValidateUserClubFormations()).ToList());
                // The player sets the lines (TeamScreen_UserFormationsMenuControl: auto), then the big button again
                GameClubService.AutoFormationsForClub(user, true);
                // After the automatic lines, the roster and formation checks together report
                // nothing.
                Assert.Empty(GameValidationService.ValidateUserClubRoster().Concat(GameValidationService.ValidateUserClubFormations()).ToList());

                // MatchScreenModel
                Assert.Null(match.Progress);
                match.Progress = new GameMatchProgress();
                GameClubMatchService.BeforeClubMatch(match, match.HomeClub, match.AwayClub);
                // After BeforeClubMatch the day's user match counts as in progress.
                Assert.True(GameDatabaseService.IsUserClubMatchForCurrentDateInProgress());

                // The big button in the match screen: FullMatch with the screen's progress callbacks, pressed again after each period
                var scores = new Recorder<GameTeamMatchScoreProgress>();
                var texts = new Recorder<GameTeamMatchTextProgress>();
                var presses = new List<int>();
                // Each pass is one press of the big button; the cap of 5 ends the loop even if the
                // match never finishes, and the count check then fails.
                while (!match.WasPlayed && presses.Count < 5)
                {
                    await GameClubMatchService.FullMatch(match, scores, texts);
                    // When a pass returns, the service is no longer marked running.
                    Assert.False(GameClubMatchService.IsServiceRunning);
                    // The minute at which this pass stopped.
                    presses.Add(match.Progress.Minute);
                }

                // With MatchType Periods, passes stop at minutes 20 and 40 and the third plays to
                // the end, so there are three presses.
                Assert.Equal(3, presses.Count);
                Assert.Equal(new[] { 20, 40 }, presses.Take(2));
                Assert.True(match.WasPlayed);
                Assert.True(match.Progress.IsCompleted);
                // No draw: the result has a winner.
                Assert.NotEqual(match.Result.HomeScore, match.Result.AwayScore);
                Assert.True(match.Result.Attendance > 0);
                var minutes = scores.Items.Select(x => x.Minute).ToList();
                // Score reports start at minute 0 and end with minute -1; all reports before that
                // one are in non-decreasing minute order and reach at least minute 60.
                Assert.Equal(0, minutes.First());
                Assert.Equal(-1, minutes.Last());
                Assert.True(minutes.Max() >= 60);
                Assert.Equal(minutes.Take(minutes.Count - 1).OrderBy(x => x), minutes.Take(minutes.Count - 1));
                // The last score report carries the final score.
                Assert.Equal(match.Result.HomeScore, scores.Items.Last().HomeScore);
                Assert.Equal(match.Result.AwayScore, scores.Items.Last().AwayScore);
                Assert.NotEmpty(texts.Items);

                // The big button after the match: AfterClubMatch, then Overflow(MatchFlow) plays the day's other matches
                GameClubMatchService.AfterClubMatch(match);
                var flow = new Recorder<OverflowScreenProgress>();
                // The flow recorder's largest MatchesProgressValue must equal the day's club
                // matches plus its nation matches.
                GameFlowService.ExecuteMatches(flow);

                // Today's club matches, all of them played by now.
                var others = GameDatabaseService.GetClubMatchListForCurrentDate();
                Assert.NotEmpty(others);
                Assert.All(others, x => Assert.True(x.WasPlayed));
                Assert.Equal(others.Count + GameDatabaseService.GetNationMatchListForCurrentDate().Count, flow.Items.Max(x => x.MatchesProgressValue));

                // The table: one game each, the three points shared out by the result
                var season = GameDatabaseService.Constants.CurrentSeasonYear;
                // A league match reads the league table, and any other match reads its
                // tournament's table.
                var table = match.League != null ? GameDatabaseService.GetClubStatisticsList(match.League, season) : GameDatabaseService.GetClubStatisticsList(match.Tournament, season);
                var userRow = table.Single(x => x.Club.Id == user.Id);
                var opponentRow = table.Single(x => x.Club.Id == opponent.Id);
                Assert.Equal(1, userRow.GP);
                Assert.Equal(1, opponentRow.GP);
                Assert.Equal(3, userRow.TP + opponentRow.TP);
                // True when the user's side won; for example, user away at 2-3 gives
                // HomeClub.IsUserClub false and home-won false, so false equals false and the
                // result is true.
                var userWon = match.HomeClub.IsUserClub == match.Result.HomeScore > match.Result.AwayScore;
                // A win counts once, in W or OTW.
                Assert.Equal(userWon ? 1 : 0, userRow.W + userRow.OTW);
                // Goals for equal the user's side of the score.
                Assert.Equal(match.HomeClub.IsUserClub ? match.Result.HomeScore : match.Result.AwayScore, userRow.GF);

                // The user's players in the lines have the game in their statistics
                var lines = GameDatabaseService.GetActiveCurrentPlayerListInFormation(user, true);
                var played = GameDatabaseService.GetPlayerStatisticsList(user.League, user, season).Where(x => lines.Any(p => p.Id == x.Player.Id)).ToList();
                // Each skater in the lines has 1 game, while the goalies share one game between
                // them, so only one goalie is credited.
                Assert.All(played.Where(x => x.Player.Position != EGamePlayerPosition.G), x => Assert.Equal(1, x.R_GP));
                Assert.Equal(1, played.Where(x => x.Player.Position == EGamePlayerPosition.G).Sum(x => x.R_GP));
                // Ticket income is checked only when the user's club was at home.
                if (match.HomeClub.IsUserClub)
                {
                    Assert.Contains(GameDatabaseService.GetUserFinancesDiaryList(season), x => x.Type == EGameFinancesDiary.Tickets && x.Money > 0);
                }

                // The next match, paused in its shootout and started again by the big button, goes on to its winner
                var paused = NewGame.RunToUserMatch();
                GameClubService.AutoFormationsForClub(user, true);
                GameClubMatchService.BeforeClubMatch(paused, paused.HomeClub, paused.AwayClub);
                // Progress is set as if the match had stopped in a shootout at 2-2 after minute
                // 65.
                paused.Progress = new GameMatchProgress { Minute = 65, HomeScore = 2, AwayScore = 2, Overtime = true, Shootout = true };
                await GameClubMatchService.FullMatch(paused);
                Assert.True(paused.Progress.IsCompleted);
                Assert.True(paused.Result.Shootout);
                // The shootout adds one to the winner's score: 2 + 2 + 1 = 5.
                Assert.Equal(5, paused.Result.HomeScore + paused.Result.AwayScore);
            }
            finally
            {
                // Restores the match-type option even if an assertion failed.
                GameSettingsService.MatchType = matchType;
            }
        }

        [Fact]
        public void Job09_AtTheSeasonsEndTheUserTakesAnOfferOrStays()
        {
            // 30 June: the big button opens the change-club screen (ChangeClubScreenModel.InitializeModel)
            _seasonEnd.Load();
            // The season year before the change, used to find both seasons' history rows.
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            var oldClub = GameDatabaseService.User.Club;
            // Board happiness before any decision; the old season's history row must keep this
            // value.
            var board = GameUserService.GetUserBoardHappiness(true);
            // Five offers from five different clubs, none of them from the user's club.
            GameUserService.GenerateUserClubOffers();
            var offers = GameDatabaseService.GetUserClubOfferList();
            Assert.Equal(5, offers.Count);
            Assert.Equal(5, offers.Select(x => x.Club.Id).Distinct().Count());
            Assert.DoesNotContain(offers, x => x.Club.IsUserClub);

            // Accept the first offer (ChangeClubScreen_ItemControlModel.AcceptOfferClickAction), then Continue
            var newClub = offers[0].Club;
            // The non-retiring contract players of the new club, noted before the switch.
            var newRoster = GameDatabaseService.GetActiveContractPlayerList(newClub, true).Where(x => !x.IsRetiring).Select(x => x.Id).ToList();
            GameUserService.SetUserClub(newClub, true);
            // The user flag moves from the old club to the new one, the offers are cleared and
            // happiness is set to 100.
            Assert.Equal(newClub.Id, GameDatabaseService.User.Club.Id);
            Assert.True(newClub.IsUserClub);
            Assert.False(oldClub.IsUserClub);
            Assert.Empty(GameDatabaseService.GetUserClubOfferList());
            Assert.Equal(100, GameDatabaseService.User.BoardHappiness);
            // NextDay reports true here, and the game enters the next season with the new club.
            Assert.True(NewGame.NextDay());

            Assert.Equal(season + 1, GameDatabaseService.Constants.CurrentSeasonYear);
            Assert.Equal(newClub.Id, GameDatabaseService.User.Club.Id);
            Assert.NotEmpty(GameDatabaseService.GetClubMatchList(newClub.League, newClub, season + 1));
            // Each of those players who is still Active after the change has at least one contract
            // year left.
            Assert.All(newRoster.Select(GameDatabaseService.GetPlayer).Where(x => x.Type == EGamePlayer.Active), x => Assert.True(x.ContractYears >= 1, $"{x.NameAndSurname}'s contract ran out"));
            var history = GameDatabaseService.GetLeagueUserStatisticsList();
            // The history has a row for the new season with the new club and one for the old
            // season with the old club and the earlier happiness.
            Assert.Equal(newClub.Id, history.Single(x => x.ClubStatistics.SeasonYear == season + 1).ClubStatistics.Club.Id);
            var last = history.Single(x => x.ClubStatistics.SeasonYear == season);
            Assert.Equal(oldClub.Id, last.ClubStatistics.Club.Id);
            Assert.Equal(board, last.BoardHappiness);

            // Or stay (ChangeClubScreenModel.StayInCurrentClubClickAction; the button is enabled above 20), then Continue
            _seasonEnd.Load();
            // Read before staying: finances must come back as month 7's FromLastSeason diary entry
            // of the next season, and happiness rises by 33 capped at 100, so 50 gives 83 and 80
            // gives 100.
            var finances = GameDatabaseService.User.Finances;
            var boardHappiness = GameDatabaseService.User.BoardHappiness;
            GameUserService.GenerateUserClubOffers();
            // Above 20, so the stay button would be enabled.
            Assert.True(GameUserService.GetUserBoardHappiness(true) > 20);
            GameUserService.StayInUserClub();
            Assert.Empty(GameDatabaseService.GetUserClubOfferList());
            Assert.Equal(Math.Min(100, boardHappiness + 33), GameDatabaseService.User.BoardHappiness);
            Assert.Contains(GameDatabaseService.GetUserFinancesDiaryList(season + 1), x => x.Type == EGameFinancesDiary.FromLastSeason && x.Money == finances && x.Month == 7);
            Assert.True(NewGame.NextDay());

            Assert.Equal(oldClub.Id, GameDatabaseService.User.Club.Id);
            Assert.NotEmpty(GameDatabaseService.GetClubMatchList(oldClub.League, GameDatabaseService.User.Club, season + 1));
            last = GameDatabaseService.GetLeagueUserStatisticsList().Single(x => x.ClubStatistics.SeasonYear == season);
            // Staying also leaves the old season's row with the happiness from before the
            // decision.
            Assert.Equal(board, last.BoardHappiness);
        }

        [Fact]
        public void Job10_MessagesAndSeasonHistoryShowTheSeasonAndLinkToTheirItems()
        {
            // Loads the shared season at its last day.
            _seasonEnd.Load();
            var language = GameSettingsService.Language;
            try
            {
                // Fixed to the first available language so the texts resolve; the earlier language
                // is restored in finally.
                GameSettingsService.Language = GameSettingsService.GetAvailableLanguages()[0];

                // MessagesScreen_MessagesControlModel: newest first, each item's text and its link's target
                var messages = GameDatabaseService.GetUserMessageList();
                Assert.NotEmpty(messages);
                // The list must already come newest first.
                Assert.Equal(messages.Select(x => x.Date).OrderByDescending(x => x), messages.Select(x => x.Date));
                // At least four different message types occur in the season.
                Assert.True(messages.Select(x => x.Type).Distinct().Count() >= 4);
                foreach (var message in messages)
                {
                    var (text, target) = MessageItem(message);
                    // The text may not start with "(unk)" and must differ from the raw header
                    // format, so formatting changed it; the default branch's null target fails the
                    // last check.
                    Assert.False(text.StartsWith("(unk)"), text);
                    Assert.NotEqual(GameLanguageService.Get(message.HeaderKey), text);
                    Assert.NotNull(target);
                }

                // MessagesScreen_StatisticsControlModel: the season's row for the user's club in its league
                var history = GameDatabaseService.GetLeagueUserStatisticsList();
                // Exactly one history row, for the one season played.
                var row = Assert.Single(history);
                var statistics = row.ClubStatistics;
                Assert.Equal(GameDatabaseService.Constants.CurrentSeasonYear, statistics.SeasonYear);
                Assert.Equal(GameDatabaseService.User.Club.Id, statistics.Club.Id);
                Assert.Equal(GameDatabaseService.User.Club.League.Id, statistics.League.Id);
                // The table is put in the order the statistics screen uses.
                var table = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(statistics.League, statistics.SeasonYear));
                // A 1-based place: FindIndex gives -1 when the club is missing, which makes 0 and
                // fails InRange, while index 0 gives place 1.
                var position = 1 + table.FindIndex(x => x.Club.Id == statistics.Club.Id);
                Assert.InRange(position, 1, table.Count);
                // The row counts at least one game.
                Assert.True(statistics.GP > 0);
            }
            finally
            {
                GameSettingsService.Language = language;
            }
        }

        // MessagesScreen_MessagesControl_ItemControlModel: InitializeModel's text and LinkButtonClickAction's target
        private static (string Text, object Target) MessageItem(GameUserMessage message)
        {
            // The header's format string in the current language, filled in below with the
            // parameters each type carries.
            var format = GameLanguageService.Get(message.HeaderKey);
            // Parameters are strings; numeric ones go through int.Parse, so a non-numeric value
            // throws and fails the calling test.
            var p = message.Parameters;
            switch (message.Type)
            {
                case EGameUserMessageType.SponsorOffer:
                    var sponsor = GameDatabaseService.GetSponsor(p[0]);
                    _ = int.Parse(p[2]); // the months
                    // The target is the Finances screen name as a string.
                    return (string.Format(format, sponsor.Name, int.Parse(p[1]).ToMoneyString(false, false, true)), "Finances");
                case EGameUserMessageType.PlayerInjured:
                    Assert.NotNull(GameDatabaseService.GetClub(p[1])); // its image
                    return (string.Format(format, GameDatabaseService.GetPlayer(p[0]).NameAndSurname, int.Parse(p[2]).ToMonthsWeeksDays()), GameDatabaseService.GetPlayer(p[0]));
                case EGameUserMessageType.PlayerSigned:
                    return (string.Format(format, GameDatabaseService.GetPlayer(p[0]).NameAndSurname, GameDatabaseService.GetClub(p[1]).CurrentName, $"{int.Parse(p[2])}s", int.Parse(p[3]).ToMoneyString(false, false, true)), GameDatabaseService.GetPlayer(p[0]));
                // Exchanged and loaned messages share one text: the player and two clubs.
                case EGameUserMessageType.PlayerExchanged:
                case EGameUserMessageType.PlayerLoaned:
                    return (string.Format(format, GameDatabaseService.GetPlayer(p[0]).NameAndSurname, GameDatabaseService.GetClub(p[1]).CurrentName, GameDatabaseService.GetClub(p[2]).CurrentName), GameDatabaseService.GetPlayer(p[0]));
                // Fired and retired messages share one text: the player and one club.
                case EGameUserMessageType.PlayerFired:
                case EGameUserMessageType.PlayerRetired:
                    return (string.Format(format, GameDatabaseService.GetPlayer(p[0]).NameAndSurname, GameDatabaseService.GetClub(p[1]).CurrentName), GameDatabaseService.GetPlayer(p[0]));
                case EGameUserMessageType.WorldChampionshipWinner:
                    // The year argument is the current season year plus one, with the winning
                    // nation's current name.
                    return (string.Format(format, GameDatabaseService.Constants.CurrentSeasonYear + 1, GameDatabaseService.GetNation(p[0]).CurrentName), "NationTournament");
                case EGameUserMessageType.FirstDraftPick:
                    // The same year argument, then the picked player and the club from the second
                    // parameter.
                    return (string.Format(format, GameDatabaseService.Constants.CurrentSeasonYear + 1, GameDatabaseService.GetPlayer(p[0]).NameAndSurname, GameDatabaseService.GetClub(p[1]).CurrentName), GameDatabaseService.GetPlayer(p[0]));
                // Any other type returns its name and no target.
                default:
                    return ($"{message.Type}", null);
            }
        }

        private static GameClub FirstClub(GameLeague league)
        {
            // Lowest Id first, so the same club is picked on every run.
            return GameDatabaseService.GetClubList(league).OrderBy(x => x.Id).First();
        }

        // The season everything at its end is read from: a Champions League club, Continue from a new game's 1 July to
        // 30 June, saved there once; each test loads that save. Where Continue stops for the user's match, the day runs in
        // automatic mode (the engine plays it); at the other stops the user acts as the screens would.
        public sealed class SeasonEnd : IDisposable
        {
            /// <summary>
            /// A temporary path with a new GUID, so separate fixture instances never share a file.
            /// </summary>
            private readonly string _file = Path.Combine(Path.GetTempPath(), $"hm-flow-season-{Guid.NewGuid()}.save");

            /// <summary>
            /// The date the level-1 Fitness upgrade was scheduled; it stays null until the finances
            /// first cover its price.
            /// </summary>
            public DateTime? FacilityOrdered { get; private set; }

            /// <summary>
            /// Dates Play stopped on, in order; each is the date after the day just finished.
            /// </summary>
            public List<DateTime> Stops { get; } = new List<DateTime>();

            public void Load()
            {
                // The season is played only if the file does not exist yet, so the first Load pays
                // that cost and later loads just read the file.
                if (!File.Exists(_file))
                {
                    Play();
                }

                GameDatabaseService.LoadDatabaseFromFile(_file);
                // Set after the load, so each test begins with the match service stopped and
                // automatic mode off, whatever earlier steps left behind.
                GameClubMatchService.IsServiceRunning = false;
                GameSettingsService.AutomaticMode = false;
            }

            private void Play()
            {
                // The lowest-Id club entered in the Champions League, so the season includes that
                // tournament for the user.
                NewGame.Start(() => GameDatabaseService.GetClubList(true).Where(x => x.ChampionsLeagueTournament == EGameClubTournament.ChampionsLeague).OrderBy(x => x.Id).First());
                try
                {
                    // One pass per day until the season's last day.
                    while (!GameDatabaseService.Constants.IsSeasonLastDay)
                    {
                        // FacilitiesScreen_BuildFacilityControl_ItemControlModel: the build button shows once the finances cover the price
                        var club = GameDatabaseService.User.Club;
                        // Ordered once, on the first day finances minus the price is at least 0;
                        // for example, 500 000 against a price of 400 000 leaves 100 000.
                        if (FacilityOrdered == null && GameDatabaseService.User.Finances - GameFacilityService.GetFacilityUpgradePrice(club, EGameFacility.Fitness, 1) >= 0)
                        {
                            GameFacilityService.ScheduleFacilityUpgrade(club, EGameFacility.Fitness, 1, 1);
                            FacilityOrdered = GameDatabaseService.Constants.CurrentDate;
                        }

                        // GameFlowService.ExecuteDays, one day at a time
                        var userMatch = GameDatabaseService.GetUserClubMatchForCurrentDate();
                        // Automatic mode is on only on days with an unplayed user match, so the
                        // engine plays it during AfterDay; it is cleared before BeforeDay runs.
                        GameSettingsService.AutomaticMode = userMatch != null && !userMatch.WasPlayed;
                        var stop = GameFlowService.AfterDay();
                        GameSettingsService.AutomaticMode = false;
                        // The date moves forward between AfterDay and BeforeDay, so BeforeDay
                        // works on the new day, and a stop asked for by either one counts.
                        GameDatabaseService.Constants.CurrentDate = GameDatabaseService.Constants.CurrentDate.AddDays(1);
                        stop |= GameFlowService.BeforeDay();

                        if (stop)
                        {
                            // Records the new date as the stop.
                            Stops.Add(GameDatabaseService.Constants.CurrentDate);

                            // FinancesScreen_OffersControl_ItemControlModel.AcceptButtonClickAction for the new offers
                            foreach (var offer in GameDatabaseService.GetUserSponsorOfferList(false).Where(x => x.IsOfferNew))
                            {
                                // Each offer is looked up again just before accepting, so one no
                                // longer found by then is skipped.
                                if (GameDatabaseService.GetUserSponsorOffer(offer.Id) != null)
                                {
                                    GameSponsorService.AcceptUserSponsorOffer(offer.Id);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Automatic mode is cleared even if a day throws.
                    GameSettingsService.AutomaticMode = false;
                }

                // Saved once, on the last day of the season.
                GameDatabaseService.SaveDatabaseToFile(_file);
                // Autosaves from the played season are removed from the saves folder, which keeps
                // Job04's check of exactly one AutoSave entry from seeing them.
                foreach (var autosave in Directory.GetFiles(GameDatabaseService.DEFAULT_SAVES_PATH, "*AutoSave*.save"))
                {
                    File.Delete(autosave);
                }
            }

            public void Dispose()
            {
                // Runs when xUnit disposes the fixture after the class's tests.
                File.Delete(_file);
            }
        }

        // The screens' Progress<T> callbacks, kept in the order reported
        private sealed class Recorder<T> : IProgress<T>
        {
            /// <summary>
            /// A concurrent queue keeps the reports in arrival order without a lock, whichever
            /// thread reports them.
            /// </summary>
            private readonly ConcurrentQueue<T> _items = new ConcurrentQueue<T>();

            /// <summary>
            /// Each read returns a new list copy of the reports so far.
            /// </summary>
            public List<T> Items => _items.ToList();

            /// <summary>
            /// Appends each report as it arrives.
            /// </summary>
            public void Report(T value) => _items.Enqueue(value);
        }
    }
}
