using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using Xunit;

namespace HM.Tests
{
    public class NewGameTests
    {
        [Fact]
        public void NewGameWithAChosenClubSchedulesItsSeason()
        {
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
            var season = GameDatabaseService.Constants.CurrentSeasonYear;
            var played = GameDatabaseService.GetLeagueList().SelectMany(x => GameDatabaseService.GetClubMatchList(x, season)).Where(x => x.WasPlayed).ToList();
            Assert.NotEmpty(played);
            Assert.All(played, x => Assert.NotNull(x.Result));
            Assert.DoesNotContain(played, x => x.HomeClub.IsUserClub || x.AwayClub.IsUserClub);
        }
    }
}
