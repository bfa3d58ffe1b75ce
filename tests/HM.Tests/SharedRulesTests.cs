/*
 * Checks the RT.Shared helpers and the value and quality rules the engine builds on them, each
 * test on a fresh TestWorld or on plain numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using Xunit;

namespace HM.Tests
{
    // The RT.Shared rules as the engine's arithmetic uses them.
    public class SharedRulesTests
    {
        [Fact]
        public void NegativePercentsLowerAPlayersValue()
        {
            var world = new TestWorld();
            var player = world.AddPlayer("Peter", "Stastny", world.Club);
            // The expected base: twelve times entry 50 of the league's wage table.
            var baseValue = world.League.Wages[50] * 12;

            Assert.Equal(baseValue, GamePlayerService.GetCurrentValue(player));

            player.Form = -2;
            // A form of -2 takes baseValue/50 (2 percent) off, and a form of 2 adds the same.
            Assert.Equal(baseValue - baseValue / 50, GamePlayerService.GetCurrentValue(player));

            player.Form = 2;
            Assert.Equal(baseValue + baseValue / 50, GamePlayerService.GetCurrentValue(player));

            player.Form = 0;
            player.Potential = EGamePlayerPotential.D;
            // Potential D with neutral form takes baseValue/20 (5 percent) off.
            Assert.Equal(baseValue - baseValue / 20, GamePlayerService.GetCurrentValue(player));
        }

        [Fact]
        public void ClubQualityLiesItsPercentsBetweenTheLeagueBounds()
        {
            var world = new TestWorld();

            Assert.Equal(60, world.Club.CurrentQuality);
            world.Club.InLeagueQuality = 100;
            // Raising InLeagueQuality to 100 lifts CurrentQuality from 60 to 80, so the club's
            // quality is mapped into a range and is not the in-league figure itself.
            Assert.Equal(80, world.Club.CurrentQuality);
        }

        [Fact]
        public void SearchIgnoresDiacriticsAndCase()
        {
            var world = new TestWorld();
            var player = world.AddPlayer("Peter", "Šťastný", world.Club);
            world.AddPlayer("Marián", "Hossa", world.Club);

            // "STASTNY" must match "Šťastný" and must not match "Hossa".
            var found = GameDatabaseService.GetActivePlayerListFiltered(100, null, "STASTNY", null, null, null, null, null, null, null, -1, null, null,
                EGamePlayerOrderingPropertyOption.Quality, EGamePlayerOrderingWayOption.DESC);

            Assert.Equal(new[] { player.Id }, found.Select(x => x.Id));
        }

        [Fact]
        public void MatchChancesSplitTheTotalBetweenBothSides()
        {
            // The 200 side gets 200/300 = 66.7, rounded to 67, and the other side gets the rest.
            Assert.Equal((67, 33), 300.ToPercents(200, 100));
            // With a total of zero, both sides get an even split rather than a division by zero.
            Assert.Equal((50, 50), 0.ToPercents(0, 0));
            Assert.Equal(25, 1.ToPercents(4));
        }

        [Fact]
        public void MoneyIsRoundedToHundredsAndGroupedInThousands()
        {
            Assert.Equal("1 234 600,- €", 1234567.ToMoneyString());
            // -1450 rounds to -1500, so a hundreds midpoint rounds away from zero.
            Assert.Equal("-1 500,- €", (-1450).ToMoneyString(plusminus: true));
            Assert.Equal("+1 450,- €", 1450.ToMoneyString(plusminus: true, rounded: false));
        }

        [Fact]
        public void ShuffleKeepsEveryItem()
        {
            var list = Enumerable.Range(1, 20).ToList();

            // A fixed seed keeps the shuffle repeatable, so the next assertion cannot fail by
            // chance.
            list.Shuffle(new Random(1));

            Assert.NotEqual(Enumerable.Range(1, 20), list);
            Assert.Equal(Enumerable.Range(1, 20), list.OrderBy(x => x));
        }
    }
}
