/*
 * Two xUnit facts start a new game through NewGame.Start and check the state it leaves. One picks
 * its club by walking the first continent, nation, league and club, then checks the user owns that
 * club and that every league has statistics for the season. The other takes a random club,
 * advances day by day with RunToUserMatch, and checks that match results agree with the current
 * date.
 */
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using Xunit;

namespace HM.Tests
{
    public class NewGameTests
    {
        [Fact]
        public void NewGameWithAChosenClubSchedulesItsSeason()
        {
            // Both are set inside the picker lambda, which Start calls before it generates the
            // season, so they hold values by the time the assertions run.
            GameClub club = null;
            GameLeague league = null;

            NewGame.Start(() =>
            {
                // MainSelectClubScreenModel: continent -> nation -> league -> club
                var continent = GameDatabaseService.GetUniqueContinentList().First();
                var nation = GameDatabaseService.GetUniqueNationList(continent).First();
                league = GameDatabaseService.GetLeagueList(nation).First();
                return club = GameDatabaseService.GetClubList(league).First();
            });

            Assert.Equal(club.Id, GameDatabaseService.User.Club.Id);
            Assert.True(GameDatabaseService.User.Club.IsUserClub);
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            Assert.NotEmpty(GameDatabaseService.GetClubMatchList(league, GameDatabaseService.User.Club, season));
            Assert.All(GameDatabaseService.GetLeagueList(), x => Assert.NotEmpty(GameDatabaseService.GetClubStatisticsList(x, season)));
        }

        [Fact]
        public void NewGameWithARandomClubRunsDaysUntilItsFirstMatch()
        {
            NewGame.Start();
            var userClub = GameDatabaseService.User.Club;

            var match = NewGame.RunToUserMatch();

            Assert.True(match.HomeClub.IsUserClub || match.AwayClub.IsUserClub);
            Assert.Equal(userClub.Id, GameDatabaseService.User.Club.Id);
            var today = GameDatabaseService.Constants.CurrentDate;
            var matches = GameDatabaseService.GetLeagueList().SelectMany(x => GameDatabaseService.GetClubMatchList(x, GameDatabaseService.Constants.CurrentSeasonYear)).ToList();
            Assert.All(matches.Where(x => x.Date < today), x => Assert.True(x.WasPlayed));
            // RunToUserMatch returns right after NextDay's BeforeDay, so today's AfterDay has not
            // run yet and nothing dated today or later is played.
            Assert.DoesNotContain(matches, x => x.Date >= today && x.WasPlayed);

            // The rest of the day: the day's other matches are played
            GameFlowService.AfterDay();
            // The user's own match is left out of the check; only the day's other matches must
            // have a result.
            Assert.All(matches.Where(x => x.Date == today && x.Id != match.Id), x => Assert.NotNull(x.Result));
        }
    }
}
