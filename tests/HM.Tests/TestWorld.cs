/*
 * Builds a minimal world of one continent, nation, league and club, sets the game date and a user
 * who manages that club, and inserts it all through GameDatabaseService. Building it turns caching
 * off and clears the database first, so each new TestWorld replaces what was there. AddPlayer then
 * adds players of the same nation to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace HM.Tests
{
    // A one-club world built through the database's own inserts (caching off: the caches are built on load).
    public class TestWorld
    {
        public GameContinent Continent { get; } = new GameContinent { NameUSA = "Europe" };
        public GameNation Nation { get; }
        public GameLeague League { get; }
        public GameClub Club { get; }

        public TestWorld()
        {
            GameSettingsService.Caching = false;
            GameDatabaseService.ClearDatabase();

            Nation = new GameNation { NameUSA = "Slovakia", ThreeLetters = "SVK", Continent = Continent, Type = EGameNation.Standart };
            // Wages hold one monthly entry per quality: entry q is (q + 1) × 1000, so quality 50
            // pays 51000.
            League = new GameLeague { NameUSA = "Extraliga", Nation = Nation, MinQuality = 40, MaxQuality = 80, Wages = Enumerable.Range(1, 100).Select(x => x * 1000).ToArray() };
            Club = new GameClub { NameUSA = "Kosice", Nation = Nation, League = League, InLeagueQuality = 50, LeagueMinQuality = 40, LeagueMaxQuality = 80 };

            // Constants and User are set before the lists are inserted, and the user manages the
            // world's only club.
            GameDatabaseService.Constants = new GameConstants { CurrentDate = new DateTime(2020, 7, 1) };
            GameDatabaseService.User = new GameUser { Name = "Coach", Nation = Nation, Club = Club };
            GameDatabaseService.InsertContinentList(new List<GameContinent> { Continent });
            GameDatabaseService.InsertNationList(new List<GameNation> { Nation });
            GameDatabaseService.InsertLeagueList(new List<GameLeague> { League });
            GameDatabaseService.InsertClubList(new List<GameClub> { Club });
        }

        public GamePlayer AddPlayer(string name, string surname, GameClub club, EGamePlayerPosition position = EGamePlayerPosition.C)
        {
            var player = new GamePlayer
            {
                Name = name, Surname = surname, Nation = Nation, Type = EGamePlayer.Active, Position = position,
                Quality = 50, Potential = EGamePlayerPotential.CD, BirthDate = new DateTime(1995, 1, 1)
            };
            // With a null club the player has no contract club, years or wage.
            if (club != null)
            {
                player.ContractClub = club;
                player.ContractYears = 2;
                player.ContractWage = 1000;
            }

            // The player is inserted at once, and the same object is returned for the test to use.
            GameDatabaseService.InsertPlayer(player);
            return player;
        }
    }
}
