/*
 * A round-trip test. It builds a small world with a scouting facility, a club player with a
 * lockdown date and a free agent. It then saves the database to a temporary file, clears it and
 * loads it back. Finally it checks that the dates, the names reached through club, league, nation
 * and continent, the league wages, the facilities and the player lists read back as before.
 */
using System;
using System.IO;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;
using Xunit;

namespace HM.Tests
{
    public class DatabaseFileTests
    {
        [Fact]
        public void SavedDatabaseLoadsBackWithReferencesAndPlayerCaches()
        {
            var world = new TestWorld();
            world.Club.Facilities.Add(new GameFacility { Type = EGameFacility.Scouting, Level = 2 });
            var player = world.AddPlayer("Peter", "Stastny", world.Club);
            player.UserLockdown = new DateTime(2021, 1, 5);
            var freeAgent = world.AddPlayer("Anton", "Stastny", null);

            // A new GUID gives a unique file name, and the finally block deletes the file even
            // when the check or the load throws.
            var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.save");
            try
            {
                GameDatabaseService.SaveDatabaseToFile(file);
                GameDatabaseService.ClearDatabase();
                // Caching is turned on before the load, so the player-list queries at the end run
                // with caching enabled.
                GameSettingsService.Caching = true;

                Assert.True(GameDatabaseService.IsDatabaseFileCompatible(file));
                GameDatabaseService.LoadDatabaseFromFile(file);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(new DateTime(2020, 7, 1), GameDatabaseService.Constants.CurrentDate);
            Assert.Equal("Kosice", GameDatabaseService.User.Club.NameUSA);
            var loadedPlayer = GameDatabaseService.GetPlayer(player.Id);
            Assert.Equal(new DateTime(2021, 1, 5), loadedPlayer.UserLockdown);
            Assert.Equal("Slovakia", loadedPlayer.ContractClub.League.Nation.NameUSA);
            Assert.Equal("Europe", loadedPlayer.Nation.Continent.NameUSA);
            Assert.Equal(100000, loadedPlayer.ContractClub.League.Wages[99]);
            Assert.Equal(2, loadedPlayer.ContractClub.Facilities.Single().Level);
            // The club player appears only in the club's contract and current lists, and the free
            // agent appears only in the free list.
            Assert.Equal(new[] { player.Id }, GameDatabaseService.GetActiveContractPlayerList(world.Club, true).Select(x => x.Id));
            Assert.Equal(new[] { player.Id }, GameDatabaseService.GetActiveCurrentPlayerList(world.Club, true).Select(x => x.Id));
            Assert.Equal(new[] { freeAgent.Id }, GameDatabaseService.GetFreePlayerList().Select(x => x.Id));
        }
    }
}
