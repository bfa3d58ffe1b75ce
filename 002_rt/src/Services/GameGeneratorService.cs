/*
 * Builds computer-generated hockey players and tops up the pools of passive players, which are the
 * user club's prospects, a yearly draft class and national-team fillers. The GetPlayerFor*
 * factories fill a new GamePlayer with a nation, a name from GameNameGeneratorService, a birth
 * date, a position, a potential, a quality and a form attribute, and the Generate* methods call
 * them to cover shortfalls. Each Generate* method reads players through GameDatabaseService,
 * builds its new players in a local list and writes them with a single InsertPlayerList call. Two
 * methods delete stale generated players before refilling.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameGeneratorService
    {
        #region GetPlayerBirthDate, GetPlayerForClub, GetPlayerForNation, GetPlayerForDraft, GetPlayerForUserClub

        /// <summary>
        /// The result is 1 July of the year before the current date, moved back by a random whole
        /// number of years between minAge and maxAge. A random 0 to 365 days is then added, so the
        /// birthday can fall in any month of the following twelve.
        /// </summary>
        public static DateTime GetPlayerBirthDate(int minAge, int maxAge)
        {
            DateTime result = new DateTime(GameDatabaseService.Constants.CurrentDate.Year - 1, 7, 1);
            result = result.AddYears(GameRandomService.Random(minAge, maxAge) * -1);
            result = result.AddDays(GameRandomService.Random(0, 365));

            return result;
        }

        /// <summary>
        /// Builds an active player under contract to club, with a quality set relative to
        /// club.CurrentQuality. youngster is checked first, so when both flags are true the
        /// youngster ages apply, while both flags lower the quality.
        /// </summary>
        public static GamePlayer GetPlayerForClub(GameClub club, EGamePlayerPosition position, bool youngster = false, bool university = false)
        {
            GamePlayer player = new GamePlayer();
            // A roll of 75 or less takes the nation of the club's league, and anything higher
            // takes the club's own nation.
            GameNation nation = GameRandomService.Random(0, 100) <= 75 ? club.League.Nation : club.Nation;

            // Nations of type Gic are swapped for the one with code "CAN", so that names come from
            // a real country's resource.
            if (nation.Type == EGameNation.Gic) {
                nation = GameDatabaseService.GetNationList().Find(x => x.ThreeLetters == "CAN");
            }

            // The three age bands are youngster (VeryYoungAge - 1 to YoungAge - 1), university
            // (YoungAge to YoungAge + 3) and senior (OldAge - 3 to OldAge).
            int minAge = youngster ? GameSettingsService.VeryYoungAge - 1 : university ? GameSettingsService.YoungAge : GameSettingsService.OldAge - 3;
            int maxAge = youngster ? GameSettingsService.YoungAge - 1 : university ? GameSettingsService.YoungAge + 3 : GameSettingsService.OldAge;
            // Youngsters and university players start 5 to 15 points below the club's quality, and
            // others start near it. For example, a club quality of 70 with a roll of -10 gives 60,
            // before ToRangedNumber(1, 99) is applied.
            int quality = club.CurrentQuality + (youngster | university ? GameRandomService.Random(-15, -5) : GameRandomService.Random(-5, 1));

            player.Generated = true;
            player.Type = EGamePlayer.Active;
            player.Name = GameNameGeneratorService.GenerateName(nation.ThreeLetters);
            player.Surname = GameNameGeneratorService.GenerateSurname(nation.ThreeLetters);
            player.Nation = nation;
            // The upper age passed here is itself rolled between minAge and maxAge, so ages lean
            // towards the bottom of the band.
            player.BirthDate = GetPlayerBirthDate(minAge, GameRandomService.Random(minAge, maxAge));
            player.Position = position;
            player.Potential = (EGamePlayerPotential)GameRandomService.Random(1, 11);
            player.Quality = quality.ToRangedNumber(1, 99);
            player.QualityUpFake = GameRandomService.Random(1, 5);
            player.QualityDownFake = GameRandomService.Random(-5, 1);
            player.IsRetiring = university;  // SPECIAL - University
            player.FormAttribute = GamePlayerService.GetFormAttribute(player.FormAttribute);
            player.ContractClub = club;
            player.ContractYears = 0;

            return player;
        }

        /// <summary>
        /// Builds a passive national-team player with no contract club. Quality follows
        /// nation.Quality plus a small random offset, and NationIsFree is set so that nationFree
        /// filters in GeneratePassiveNationPlayers count the player.
        /// </summary>
        public static GamePlayer GetPlayerForNation(GameNation nation, EGamePlayerPosition position)
        {
            GamePlayer player = new GamePlayer();

            player.Generated = true;
            player.Type = EGamePlayer.PassiveNation;
            player.Name = GameNameGeneratorService.GenerateName(nation.ThreeLetters);
            player.Surname = GameNameGeneratorService.GenerateSurname(nation.ThreeLetters);
            player.Nation = nation;
            player.BirthDate = GetPlayerBirthDate(GameSettingsService.YoungAge, GameSettingsService.OldAge);
            player.Position = position;
            player.Potential = (EGamePlayerPotential)GameRandomService.Random(1, 11);
            player.Quality = (nation.Quality + GameRandomService.Random(-5, 1)).ToRangedNumber(1, 99);
            player.QualityUpFake = GameRandomService.Random(1, 5);
            player.QualityDownFake = GameRandomService.Random(-5, 1);
            player.NationIsFree = true;
            player.FormAttribute = GamePlayerService.GetFormAttribute(player.FormAttribute);

            return player;
        }

        /// <summary>
        /// Builds a passive draft candidate born in the given year, with the quality supplied by
        /// the caller bounded to 1–99. GeneratePassiveDraftPlayers later subtracts the potential
        /// from that quality.
        /// </summary>
        public static GamePlayer GetPlayerForDraft(GameNation nation, EGamePlayerPosition position, int quality, int year)
        {
            GamePlayer player = new GamePlayer();

            player.Generated = true;
            player.Type = EGamePlayer.PassiveDraft;
            player.Name = GameNameGeneratorService.GenerateName(nation.ThreeLetters);
            player.Surname = GameNameGeneratorService.GenerateSurname(nation.ThreeLetters);
            player.Nation = nation;
            player.BirthDate = new DateTime(year, 1, 1).AddDays(GameRandomService.Random(0, 365));
            player.Position = position;
            player.Potential = (EGamePlayerPotential)GameRandomService.Random(1, 11);
            player.Quality = quality.ToRangedNumber(1, 99);
            player.QualityUpFake = GameRandomService.Random(1, 5);
            player.QualityDownFake = GameRandomService.Random(-5, 1);
            player.FormAttribute = GamePlayerService.GetFormAttribute(player.FormAttribute);

            return player;
        }

        /// <summary>
        /// Builds a passive prospect under contract to the user's club. Quality is never set here,
        /// and potential comes from GetRandomPotential for that club instead of a plain random
        /// roll.
        /// </summary>
        public static GamePlayer GetPlayerForUserClub(EGamePlayerPosition position)
        {
            GamePlayer player = new GamePlayer();
            GameNation nation = GameRandomService.Random(0, 100) <= 75 ? GameDatabaseService.User.Club.League.Nation : GameDatabaseService.User.Club.Nation;

            if (nation.Type == EGameNation.Gic) {
                nation = GameDatabaseService.GetNationList().Find(x => x.ThreeLetters == "CAN");
            }

            // When the user's league schedule is anything other than NHL, the age is fixed at
            // VeryYoungAge - 2. Otherwise it is rolled from YoungAge to YoungAge + 2.
            int age = GameDatabaseService.User.Club.League.Schedule != EGameLeagueSchedule.NHL ? GameSettingsService.VeryYoungAge - 2 : GameRandomService.Random(GameSettingsService.YoungAge, GameSettingsService.YoungAge + 2);

            player.Generated = true;
            player.Type = EGamePlayer.PassiveUserClub;
            player.Name = GameNameGeneratorService.GenerateName(nation.ThreeLetters);
            player.Surname = GameNameGeneratorService.GenerateSurname(nation.ThreeLetters);
            player.Nation = nation;
            // The birth date falls in the season year minus the age, with a random day added so
            // birthdays spread across the year.
            player.BirthDate = new DateTime(GameDatabaseService.Constants.CurrentSeasonYear - age, 1, 1).AddDays(GameRandomService.Random(0, 365));
            player.Position = position;
            player.Potential = GamePlayerService.GetRandomPotential(GameDatabaseService.User.Club);
            player.QualityUpFake = GameRandomService.Random(1, 5);
            player.QualityDownFake = GameRandomService.Random(-5, 1);
            player.FormAttribute = GamePlayerService.GetFormAttribute(player.FormAttribute);
            player.ContractClub = GameDatabaseService.User.Club;
            // This depends on BirthDate having been set above, because player.Age feeds the
            // contract length. The contract runs until the player reaches YoungAge + 3 in an IsNHL
            // league and VeryYoungAge otherwise.
            player.ContractYears = GameDatabaseService.User.Club.League.IsNHL ? GameSettingsService.YoungAge + 3 - player.Age : GameSettingsService.VeryYoungAge - player.Age;

            return player;
        }

        #endregion GetPlayerBirthDate, GetPlayerForClub, GetPlayerForNation, GetPlayerForDraft, GetPlayerForUserClub

        #region GeneratePassiveUserClubPlayers, GeneratePassiveDraftPlayers, GeneratePassiveNationPlayers

        /// <summary>
        /// Refreshes the user club's passive prospects by first removing stale ones and then
        /// topping every position up to its minimum count.
        /// </summary>
        public static void GeneratePassiveUserClubPlayers()
        {
            List<GamePlayer> deletePlayerList = new List<GamePlayer>();
            List<GamePlayer> passiveUserClubPlayerList = GameDatabaseService.GetPassiveUserClubPlayerList();

            foreach (GamePlayer player in passiveUserClubPlayerList) {
                // A player is stale when their contract club is no longer the user club, for
                // example after the user changed clubs, or when the contract has expired.
                if (player.ContractClub.IsUserClub != true || player.IsContractExpired) {
                    deletePlayerList.Add(player);
                }
            }

            GameDatabaseService.DeletePlayerList(deletePlayerList);

            List<GamePlayer> insertPlayerList = new List<GamePlayer>();

            // The position list is re-read after the deletion above, so only the surviving
            // prospects count towards each minimum.
            foreach (var position in Enum.GetValues(typeof(EGamePlayerPosition)).Cast<EGamePlayerPosition>()) {
                int minimumPlayersCount = GameClubService.GetMinimumPlayersCount(position);
                passiveUserClubPlayerList = GameDatabaseService.GetPassiveUserClubPlayerList(position);

                // The loop starts at the current count. With a minimum of 3 and one surviving
                // prospect, two players are created, and when there is no shortfall none are
                // created.
                for (int i = passiveUserClubPlayerList.Count(); i < minimumPlayersCount; i++) {
                    insertPlayerList.Add(GetPlayerForUserClub(position));
                }
            }

            GameDatabaseService.InsertPlayerList(insertPlayerList);
        }

        /// <summary>
        /// Rebuilds the passive draft class for players turning 20 this season, generating players
        /// until the class covers every club of the EGameLeagueSchedule.NHL league.
        /// </summary>
        public static void GeneratePassiveDraftPlayers()
        {
            /* Mazem vsechny vygenerovany draftove hrace bez ohledu, zda jiz byly draftovany ci nikoliv. */
            GameDatabaseService.DeletePlayerList(GameDatabaseService.GetPassiveDraftPlayerList());

            GameLeague nhl = GameDatabaseService.GetLeague(EGameLeagueSchedule.NHL);
            List<GamePlayer> insertPlayerList = new List<GamePlayer>();
            // Draft-eligible players are those born 20 years before the current season year.
            int year = GameDatabaseService.Constants.CurrentSeasonYear - 20;

            /* Hraci bez ohledu na to jestli se uzivatel rozhodl zastavit sezone nebo nikoliv, maji DraftSeasonYear = 0. Takze tiskne pouze hraci aktivni a pasivni draft.*/
            List<GamePlayer> playerList = GameDatabaseService.GetActiveOrPassiveDraftPlayerList().Where(x => x.BirthDate.Year == year).Where(x => x.DraftSeasonYear == 0).Where(x => x.ContractClub == null || x.ContractClub.League.Schedule != EGameLeagueSchedule.NHL).OrderByDescending(x => x.Quality).ToList();
            List<GameNation> nationList = GameDatabaseService.GetStandartNationList();
            List<GameNation> nationListA = nationList.Where(x => x.ThreeLetters == "CAN" || x.ThreeLetters == "USA").ToList();
            List<GameNation> nationListB = nationList.Where(x => x.Quality >= 80).ToList();
            List<GameNation> nationListC = nationList.Where(x => x.Quality >= 60).ToList();
            List<GameClub> nhlClubList = GameDatabaseService.GetClubList(nhl).ToList();

            // The loop runs until there are at least as many players of quality 80+ as clubs and
            // at least eight players per club. For example, 10 clubs need 10 players at 80+ and 80
            // players in total, counting both existing and generated players.
            while (playerList.Count(x => x.Quality >= 80) < nhlClubList.Count || playerList.Count < nhlClubList.Count * 8) {
                // While top players are still short, the quality can be rolled up to 90. After
                // that the cap drops to 80.
                int quality = GameRandomService.Random(30, playerList.Count(x => x.Quality >= 80) < nhlClubList.Count ? 90 : 80);
                EGamePlayerPosition[] positionList = new[] { EGamePlayerPosition.G, EGamePlayerPosition.D, EGamePlayerPosition.LW, EGamePlayerPosition.C, EGamePlayerPosition.RW };
                EGamePlayerPosition position = positionList[GameRandomService.Random(0, positionList.Length - 1)];
                List<GameNation> nationListD = nationList.Where(x => x.Quality >= quality).ToList();
                GameNation nation;
                int random = GameRandomService.Random(0, 100);

                // The nation pools are CAN/USA for rolls up to 70, nations of quality 80+ up to
                // 90, nations of quality 60+ up to 98, and above that nations whose quality is at
                // least the rolled player quality.
                if (random <= 70) {
                    nation = nationListA[GameRandomService.Random(0, nationListA.Count - 1)];
                }
                else if (random <= 90) {
                    nation = nationListB[GameRandomService.Random(0, nationListB.Count - 1)];
                }
                else if (random <= 98) {
                    nation = nationListC[GameRandomService.Random(0, nationListC.Count - 1)];
                }
                else {
                    nation = nationListD[GameRandomService.Random(0, nationListD.Count - 1)];
                }

                GamePlayer player = GetPlayerForDraft(nation, position, quality, year);
                // The potential value is subtracted after creation, so the quality checked by the
                // loop condition is already the reduced one.
                player.Quality = player.Quality - (int)player.Potential;
                insertPlayerList.Add(player);
                playerList.Add(player);
            }

            GameDatabaseService.InsertPlayerList(insertPlayerList);

            // After the insert, each generated player from outside USA and CAN is offered to
            // AutoFindClubForFreePlayer.
            foreach (GamePlayer player in insertPlayerList) {
                if (player.Nation.ThreeLetters != "USA" && player.Nation.ThreeLetters != "CAN") {
                    GameTransferService.AutoFindClubForFreePlayer(player, 2);
                }
            }
        }

        /// <summary>
        /// Tops up a nation's pool of uninjured players to the optimum count for each position.
        /// When nationFree is true, only players flagged NationIsFree count towards that total.
        /// </summary>
        public static void GeneratePassiveNationPlayers(GameNation nation, bool nationFree)
        {
            // The nationFree branch keeps only NationIsFree players, and otherwise every player of
            // the nation passes.
            List<GamePlayer> playerList = GameDatabaseService.GetActiveOrPassiveNationPlayerList().Where(x => x.Nation.Id == nation.Id).Where(x => x.IsInjured != true).Where(x => nationFree ? x.NationIsFree : true).ToList();
            List<GamePlayer> insertPlayerList = new List<GamePlayer>();

            foreach (EGamePlayerPosition position in Enum.GetValues(typeof(EGamePlayerPosition))) {
                int optimumPlayersCount = GameClubService.GetOptimumPlayersCount(position);

                // playerList is not changed inside the loop, so the bound stays fixed. With an
                // optimum of 4 and 3 players present, one player is created, and when the count
                // already meets the optimum none are.
                for (int index = 0; index < optimumPlayersCount - playerList.Count(x => x.Position == position); index++) {
                    GamePlayer player = GetPlayerForNation(nation, position);
                    insertPlayerList.Add(player);
                }
            }

            GameDatabaseService.InsertPlayerList(insertPlayerList);
        }

        #endregion GeneratePassiveUserClubPlayers, GeneratePassiveDraftPlayers, GeneratePassiveNationPlayers
    }
}
