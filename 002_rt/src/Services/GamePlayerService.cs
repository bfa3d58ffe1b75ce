/*
 * Computes a hockey player's derived figures (age, match quality, market value, draft score,
 * rights holder) from GamePlayer fields, the game's current date and season, and settings
 * thresholds. It also picks players from a line-up list for match events and applies per-match and
 * per-season changes in place: fatigue, form, streaks, yearly quality drift, recovery, injuries
 * and retirement. The season-wide methods load their players from GameDatabaseService and mutate
 * each one. Several methods combine others here: RetireForAll uses IsTooLongOnFreeMarket and
 * Retire, Retire uses both Reset methods, and GetCurrentValue and RecomputeQualityForAll use
 * GetPotentialDifference.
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
    public static class GamePlayerService
    {
        /// <summary>
        /// Subtracts birth year from the current game year, then takes one off if the birthday
        /// hasn't come yet. Example: the year gap is 30; if BirthDate is later than the current
        /// date minus 30 years, the age is 29.
        /// </summary>
        public static int GetAge(GamePlayer player)
        {
            var age = GameDatabaseService.Constants.CurrentDate.Year - player.BirthDate.Year;
            if (player.BirthDate > GameDatabaseService.Constants.CurrentDate.AddYears(-age))
            {
                age--;
            }

            return age;
        }

        /// <summary>
        /// Positive when the Potential enum's integer value is below 6, negative when above it;
        /// value and draft score rise with it, and yearly quality drift adds three points per unit.
        /// </summary>
        public static int GetPotentialDifference(GamePlayer player)
        {
            return 6 - (int)player.Potential;
        }

        /// <summary>
        /// Condition bands are five points wide, and each band lower takes one more point off, down
        /// to -10 below 55; exactly 100 adds 5, and above 100 nothing changes. Example: quality 70,
        /// condition 72.5 gives -6, so 64; form 2.4 rounds to 2, so 66. ToRangedNumber then keeps
        /// the result within 1..99.
        /// </summary>
        public static int GetCurrentQuality(GamePlayer player)
        {
            var quality = player.Quality;

            if (player.Condition < 55)
            {
                quality -= 10;
            }
            else if (player.Condition < 60)
            {
                quality -= 9;
            }
            else if (player.Condition < 65)
            {
                quality -= 8;
            }
            else if (player.Condition < 70)
            {
                quality -= 7;
            }
            else if (player.Condition < 75)
            {
                quality -= 6;
            }
            else if (player.Condition < 80)
            {
                quality -= 5;
            }
            else if (player.Condition < 85)
            {
                quality -= 4;
            }
            else if (player.Condition < 90)
            {
                quality -= 3;
            }
            else if (player.Condition < 95)
            {
                quality -= 2;
            }
            else if (player.Condition < 100)
            {
                quality -= 1;
            }
            else if (player.Condition == 100)
            {
                quality += 5;
            }



            quality += (int)Math.Round(player.Form);

            return quality.ToRangedNumber(1, 99);
        }

        /// <summary>
        /// Inactive players and those with no running contract are worth 0, which also keeps
        /// ContractClub from being read when it is null.
        /// </summary>
        public static int GetCurrentValue(GamePlayer player)
        {
            if (player.Type != EGamePlayer.Active || IsContractExpired(player))
            {
                return 0;
            }

            // The base is the league wage for this quality times 12. The if/else chains below mean
            // only the first matching age adjustment applies.
            var value = player.ContractClub.League.Wages[player.Quality] * 12;

            if (player.IsVeryYoung)
            {
                value += 10.PercentsToValue(value);
            }
            else if (player.IsYoung)
            {
                value += 5.PercentsToValue(value);
            }
            else if (player.IsVeryOld)
            {
                value -= 10.PercentsToValue(value);
            }
            else if (player.IsOld)
            {
                value -= 5.PercentsToValue(value);
            }

            if (player.Form > 0)
            {
                value += player.Form.PercentsToValue((double)value);
            }
            else if (player.Form < 0)
            {
                value -= player.Form.PercentsToValue((double)value);
            }

            var difference = GetPotentialDifference(player);
            if (difference > 0)
            {
                value += (difference * 5).PercentsToValue(value);
            }
            else if (difference < 0)
            {
                value -= (difference * 5).PercentsToValue(value);
            }

            return value;
        }

        /// <summary>
        /// The age factor is fixed at 5, so maxScore is 100 plus PercentsToValue of 25 and of 20
        /// against 100. ToPercents expresses the score against that maximum, rounded to 2 decimals.
        /// </summary>
        public static double GetDraftScore(GamePlayer player)
        {
            var playerAge = 5;

            var maxScore = 100 + (playerAge * 5.0).PercentsToValue(100.0) + (20.0).PercentsToValue(100.0);

            //Quality
            double score = player.Quality;

            //Potential
            var difference = GetPotentialDifference(player);

            if (difference > 0)
            {
                score = score += (difference * 5.0).PercentsToValue(player.Quality);
            }
            else if (difference < 0)
            {
                score -= (difference * 10.0).PercentsToValue(player.Quality);
            }

            //Form
            if (player.Form > 0)
            {
                score += (player.Form * 2.0).PercentsToValue(player.Quality);
            }
            else if (player.Form < 0)
            {
                score -= (player.Form * 2.0).PercentsToValue(player.Quality);
            }

            return score.ToPercents(maxScore, 2);
        }

        /// <summary>
        /// Rights belong to the contract club only while an unexpired NHL contract runs, then to
        /// the draft club until the draft expires, and otherwise to no one (null).
        /// </summary>
        public static GameClub GetRightsOwnerClub(GamePlayer player)
        {
            if (IsContractTypeNHL(player))
            {
                return player.ContractClub;
            }
            else if (!IsDraftExpired(player))
            {
                return player.DraftClub;
            }

            return null;
        }

        public static GameClub GetCurrentClub(GamePlayer player)
        {
            // A loan club, when set, takes precedence over the contract club.
            return player.LoanClub ?? player.ContractClub;
        }

        public static bool IsYoung(GamePlayer player)
        {
            return player.Age <= GameSettingsService.YoungAge;
        }

        public static bool IsVeryYoung(GamePlayer player)
        {
            return player.Age <= GameSettingsService.VeryYoungAge;
        }

        public static bool IsPlayerOld(GamePlayer player)
        {
            return player.Age >= GameSettingsService.OldAge;
        }

        public static bool IsVeryOld(GamePlayer player)
        {
            return player.Age >= GameSettingsService.VeryOldAge;
        }

        public static bool IsInjured(GamePlayer player)
        {
            return player.Condition < 50;
        }

        public static bool IsContractExpiring(GamePlayer player)
        {
            return player.ContractYears == 1;
        }

        /// <summary>
        /// ContractYears keeps counting below zero for unsigned players, so any value up to 0
        /// counts as expired.
        /// </summary>
        public static bool IsContractExpired(GamePlayer player)
        {
            return player.ContractClub == null || player.ContractYears <= 0;
        }

        public static bool IsContractTypeNHL(GamePlayer player)
        {
            // The expiry check runs first, so ContractClub.League is read only when ContractClub
            // is not null.
            return !IsContractExpired(player) && player.ContractClub.League.IsNHL;
        }

        /// <summary>
        /// Draft rights end when no draft club is set, when more than three seasons have passed
        /// since the draft (drafted in season S, still held in S+3, gone in S+4), or when a rookie
        /// contract has been signed.
        /// </summary>
        public static bool IsDraftExpired(GamePlayer player)
        {
            if (player.DraftClub == null)
            {
                return true;
            }

            return GameDatabaseService.Constants.CurrentSeasonYear - player.DraftSeasonYear > 3 || player.RookieContractSigned;
        }

        public static bool IsTooLongOnFreeMarket(GamePlayer player)
        {
            // Very young players reach the limit one season sooner, at ContractYears -1 instead of
            // -2.
            var number = player.IsVeryYoung ? -1 : -2;

            return player.ContractYears <= number;
        }

        public static GamePlayer GetGoalie(List<GamePlayer> players)
        {
            // First throws when the list holds no goalie.
            return GetPlayers(players, EGamePlayerPosition.G).First();
        }

        public static GamePlayer GetFirstGoalie(List<GamePlayer> players)
        {
            return GetPlayers(players, EGamePlayerPosition.G).First(x => x.ClubFormationIndex == 1);
        }

        public static GamePlayer GetRandomDefender(List<GamePlayer> players)
        {
            // The index comes from GameRandomService.Random(0, 1), so the list needs a defender at
            // every index that call can return, or ElementAt throws.
            return GetPlayers(players, EGamePlayerPosition.D).ElementAt(GameRandomService.Random(0, 1));
        }

        public static GamePlayer GetRandomAttacker(List<GamePlayer> players)
        {
            // Below 75 on Random(0, 100) a forward is picked; otherwise a defender gets the event.
            if (GameRandomService.Random(0, 100) < 75)
            {
                return GetPlayers(players, EGamePlayerPosition.LW, EGamePlayerPosition.C, EGamePlayerPosition.RW).ElementAt(GameRandomService.Random(0, 2));
            }
            else
            {
                return GetRandomDefender(players);
            }
        }

        public static GamePlayer GetRandomAssistant(List<GamePlayer> players, params GamePlayer[] exceptPlayers)
        {
            // Drops the passed players (for instance the scorer) and then goalies, so neither can
            // be picked as assistant.
            var playerList = players.Where(x => !exceptPlayers.Contains(x)).ToList();

            var assistantList = GetPlayersExcept(playerList, EGamePlayerPosition.G).ToList();

            return assistantList[GameRandomService.Random(0, assistantList.Count - 1)];
        }

        public static List<GamePlayer> GetClubFormationPlayers(List<GamePlayer> players, int formation)
        {
            // Skaters must match the requested formation, while the goalie with club index 1 is
            // included for every formation.
            return players.Where(x =>
                (x.Position != EGamePlayerPosition.G && x.ClubFormationIndex == formation) ||
                (x.Position == EGamePlayerPosition.G && x.ClubFormationIndex == 1)
            ).ToList();
        }

        public static List<GamePlayer> GetNationFormationPlayers(List<GamePlayer> players, int formation)
        {
            // Uses the same rule as the club version, but with the national-team indexes.
            return players.Where(x =>
                (x.Position != EGamePlayerPosition.G && x.NationFormationIndex == formation) ||
                (x.Position == EGamePlayerPosition.G && x.NationFormationIndex == 1)
            ).ToList();
        }

        public static List<GamePlayer> GetPlayers(List<GamePlayer> players, params EGamePlayerPosition[] positions)
        {
            return players.Where(x => positions.Contains(x.Position)).ToList();
        }

        public static List<GamePlayer> GetPlayersExcept(List<GamePlayer> players, params EGamePlayerPosition[] positions)
        {
            return players.Where(x => !positions.Contains(x.Position)).ToList();
        }

        /// <summary>
        /// Sums CurrentQuality, which includes condition and form, not the base Quality.
        /// </summary>
        public static int GetPlayersExceptTotalQuality(List<GamePlayer> players, params EGamePlayerPosition[] positions)
        {
            return GetPlayersExcept(players, positions).Sum(x => x.CurrentQuality);
        }

        public static void UpdatePlayersMatchGamePlayed(List<GamePlayer> players)
        {
            foreach (var player in players)
            {
                player.TempGamePlayed = 1;
            }
        }

        /// <summary>
        /// Goalies tire least (0.1), then players aged 23 or younger (0.25), others (0.33), and
        /// those 31 and older most (0.5).
        /// </summary>
        public static void UpdatePlayersMatchCondition(List<GamePlayer> players)
        {
            foreach (var player in players)
            {
                if (player.Position == EGamePlayerPosition.G)
                {
                    player.Condition -= 0.1;
                }
                else if (player.Age <= 23)
                {
                    player.Condition -= 0.25;
                }
                else if (player.Age >= 31)
                {
                    player.Condition -= 0.5;
                }
                else
                {
                    player.Condition -= 0.33;
                }

                // The floor of 50 keeps match fatigue alone from reaching the range below 50 that
                // IsInjured reports.
                if (player.Condition < 50)
                {
                    player.Condition = 50;
                }
            }

            // Each player in the list is also marked as having played this match.
            UpdatePlayersMatchGamePlayed(players);
        }

        public static void UpdatePlayersMatchForm(List<GamePlayer> players, double formDiff)
        {
            foreach (var player in players)
            {
                player.Form += formDiff;
                // The clamp runs before the streak rules, so a hot streak still forces form up to
                // at least 1 and a cold streak forces it down to at most -1.
                player.Form = player.Form.ToRangedNumber(-10, 10);
                player.Form = player.Form < 1 && player.FormAttribute == EGamePlayerFormAttribute.HotStreak ? 1 : player.Form;
                player.Form = player.Form > -1 && player.FormAttribute == EGamePlayerFormAttribute.ColdStreak ? -1 : player.Form;
            }
        }

        public static void ResetPropertiesForAll()
        {
            var playerList = GameDatabaseService.GetActiveOrPassiveNationPlayerList();

            foreach (var player in playerList)
            {
                ResetProperties(player);
            }
        }

        public static void ResetProperties(GamePlayer player)
        {
            player.NationIsNominated = false;
            // Only PassiveNation players start out free for national selection.
            player.NationIsFree = player.Type == EGamePlayer.PassiveNation;
            player.Form = 0;
        }

        public static void ResetMatchProperties(List<GamePlayer> playerList)
        {
            foreach (var player in playerList)
            {
                ResetMatchProperties(player);
            }
        }

        public static void ResetMatchProperties(GamePlayer player)
        {
            player.TempGamePlayed = 0;
            player.TempGoals = 0;
            player.TempAssists = 0;
            player.TempShootsAgain = 0;
            player.TempGoalsAgain = 0;
        }

        public static EGamePlayerFormAttribute GetFormAttribute(EGamePlayerFormAttribute previousAttribute)
        {
            // With no current streak, 95 and up starts a hot streak, 5 and below a cold one, and
            // anything between keeps none. A running streak ends below 85 and otherwise continues.
            var number = GameRandomService.Random(1, 100);

            if (previousAttribute == EGamePlayerFormAttribute.None)
            {
                if (number > 5 && number < 95)
                {
                    return EGamePlayerFormAttribute.None;
                }
                else if (number >= 95)
                {
                    return EGamePlayerFormAttribute.HotStreak;
                }
                else
                {
                    return EGamePlayerFormAttribute.ColdStreak;
                }
            }
            else
            {
                if (number < 85)
                {
                    return EGamePlayerFormAttribute.None;
                }
                else
                {
                    return previousAttribute;
                }
            }
        }

        public static void RecomputeAttributesForAll()
        {
            var playerList = GameDatabaseService.GetActiveOrPassivePlayerList();

            foreach (var player in playerList)
            {
                player.FormAttribute = GetFormAttribute(player.FormAttribute);
            }
        }

        /// <summary>
        /// Builds a point score from age, potential, form, contract status and noise, then turns it
        /// into a quality change. Each change is recorded under the season before
        /// CurrentSeasonYear.
        /// </summary>
        public static void RecomputeQualityForAll()
        {
            var playerList = GameDatabaseService.GetActivePlayerList();

            foreach (var player in playerList)
            {
                var previousQuality = player.Quality;
                var number = 0;

                if (player.IsVeryYoung)
                {
                    number += GameRandomService.Random(1, 15);
                }
                else if (player.IsYoung)
                {
                    number += GameRandomService.Random(1, 5);
                }

                if (player.IsVeryOld)
                {
                    number -= 25;
                }
                else if (player.IsOld)
                {
                    number -= 15;
                }

                var difference = GetPotentialDifference(player);
                number += (difference * 3);

                var form = (int)Math.Round(player.Form);
                // Form is rounded and capped at ±3 before being weighted by 3, so form adds or
                // removes at most 9.
                number += player.Form > 0 ? Math.Min(3, form) * 3 : Math.Max(-3, form) * 3;

                // Each season spent unsigned (negative ContractYears) costs 10 points.
                number += player.ContractYears < 0 ? player.ContractYears * 10 : 0;

                number += GameRandomService.Random(-5, 5);

                // The base is the quality headroom up to 99, capped at 10 points, and the change
                // is capped at 5.
                var percents = Math.Min((number).PercentsToValue(Math.Min(100 - player.Quality, 10)), 5);
                percents = number > 0 ? percents : -1 * percents;

                player.Quality += percents;
                player.Quality = player.Quality.ToRangedNumber(1, 99);

                //Insert Player Quality Change
                GameDatabaseService.InsertPlayerQualityChange(new GamePlayerQualityChange
                {
                    Player = player,
                    SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear - 1,
                    PreviousQuality = previousQuality,
                    CurrentQuality = player.Quality,
                });
            }
        }

        /// <summary>
        /// The academy level times its percentage moves weight from the lower potentials to the
        /// higher ones. With number 10, F drops to weight 90 and A rises to 11.
        /// </summary>
        public static EGamePlayerPotential GetRandomPotential(GameClub club)
        {
            var facilityLevel = GameFacilityService.GetFacilityLevel(club, EGameFacility.Academy);
            var percents = GameFacilityService.GetFacilityPercents(EGameFacility.Academy);
            var number = facilityLevel * percents;

            var dictionary = new Dictionary<EGamePlayerPotential, int>
            {
                { EGamePlayerPotential.F, 100 - number },
                { EGamePlayerPotential.EF, 75 - number },
                { EGamePlayerPotential.E, 75 - number },
                { EGamePlayerPotential.DE, 75 - number },
                { EGamePlayerPotential.D, 50 - number },
                { EGamePlayerPotential.CD, 50 - number },
                { EGamePlayerPotential.C, 50 + number },
                { EGamePlayerPotential.BC, 30 + number },
                { EGamePlayerPotential.B, 15 + number },
                { EGamePlayerPotential.AB, 5 + number },
                { EGamePlayerPotential.A, 1 + number },
            };
            // Each potential is added once per point of weight, so shuffling and taking the first
            // element gives a weighted random pick. A weight of zero or less adds no entries.
            var list = new List<EGamePlayerPotential>();

            foreach (var item in dictionary)
            {
                for (int i = 0; i < item.Value; i++)
                {
                    list.Add(item.Key);
                }
            }

            list.Shuffle(GameRandomService.GetRandomizer());

            return list[0];
        }

        /// <summary>
        /// Condition at or above 100 is clamped to 100. Injured players regain 1 point per call.
        /// Everyone else regains PercentsToValue of 10 against the gap to 100, plus the fitness
        /// facility level, which only active players with a contract get.
        /// </summary>
        public static void RecoveryConditionForAll()
        {
            var playerList = GameDatabaseService.GetActiveOrPassiveNationPlayerList();

            foreach (var player in playerList)
            {
                if (player.Condition >= 100)
                {
                    player.Condition = 100;
                }
                else if (player.IsInjured)
                {
                    player.Condition += 1;
                }
                else if (player.Condition < 100)
                {
                    var fitnessLevel = player.Type == EGamePlayer.Active && !player.IsContractExpired ? GameFacilityService.GetFacilityLevel(player.CurrentClub, EGameFacility.Fitness) : 0;
                    var diff = 100 - (int)Math.Round(player.Condition);
                    var number = 10.PercentsToValue(diff) + fitnessLevel;
                    // The cast drops any fraction before adding. Example: condition 80.6 rounds to
                    // 81, so the gap is 19; the sum starts from 80.
                    player.Condition = ((int)player.Condition + number).ToRangedNumber(1, 100);
                }
            }
        }

        /// <summary>
        /// Nothing happens unless the roll is above 95. Otherwise condition is set below 50, the
        /// IsInjured range, and since recovery adds 1 per call while injured, the distance below 50
        /// sets how long the injury lasts.
        /// </summary>
        public static void GenerateInjury(GamePlayer player)
        {
            if (GameRandomService.Random(1, 100) <= 95)
            {
                return;
            }

            // Up to 80 is a minor injury (1..7 points), up to 95 is ×7 and above that ×31. The
            // Medical facility's level times its percentage removes part of each draw first.
            var meter = GameRandomService.Random(1, 100);
            var medicalPercents = GameFacilityService.GetFacilityPercents(EGameFacility.Medical);
            var medicalLevel = GameFacilityService.GetFacilityLevel(player.CurrentClub, EGameFacility.Medical) * medicalPercents;

            if (meter <= 80)
            {
                var number = GameRandomService.Random(1, 7);
                number -= medicalLevel.PercentsToValue(number);
                player.Condition = 50 - number;
            }
            else if (meter <= 95)
            {
                var number = GameRandomService.Random(1, 7);
                number = (number - medicalLevel.PercentsToValue(number)) * 7;
                player.Condition = 50 - number;
            }
            else
            {
                var number = GameRandomService.Random(1, 7);
                number = (number - medicalLevel.PercentsToValue(number)) * 31;
                player.Condition = 50 - number;
            }
        }

        /// <summary>
        /// Passive national-team players are deleted rather than retired.
        /// </summary>
        public static void RetireForAll()
        {
            var playerList = GameDatabaseService.GetActiveOrPassiveNationPlayerList();

            foreach (var player in playerList)
            {
                if (player.Type == EGamePlayer.PassiveNation)
                {
                    GameDatabaseService.DeletePlayer(player);
                }
                else if (player.IsRetiring)
                {
                    Retire(player);
                }
                else if (IsTooLongOnFreeMarket(player) && player.RightsOwnerClub == null)
                {
                    Retire(player);
                }
                else if (player.IsOld)
                {
                    int number;

                    // The retirement chance rises with years past OldAge. Example: OldAge+5 falls
                    // in the +4 band, so a roll of 45 or less retires the player.
                    if (player.Age >= GameSettingsService.OldAge + 8)
                    {
                        number = 75;
                    }
                    else if (player.Age >= GameSettingsService.OldAge + 6)
                    {
                        number = 60;
                    }
                    else if (player.Age >= GameSettingsService.OldAge + 4)
                    {
                        number = 45;
                    }
                    else if (player.Age >= GameSettingsService.OldAge + 2)
                    {
                        number = 30;
                    }
                    else
                    {
                        number = 15;
                    }

                    if (GameRandomService.Random(1, 100) <= number)
                    {
                        Retire(player);
                    }
                }
            }
        }

        public static void Retire(GamePlayer player)
        {
            if (player.Type == EGamePlayer.Active)
            {
                // A message carrying the player and club ids goes out only for active players
                // whose club or league belongs to the user.
                if (player.ContractClub.IsUserClub || player.ContractClub.League.IsUserLeague)
                {
                    GameDatabaseService.InsertUserMessage(EGameUserMessageType.PlayerRetired, "message-player_retired", new string[]
                    {
                        player.Id ?? "",
                        player.ContractClub.Id ?? ""
                    });
                }
            }

            player.Type = EGamePlayer.Retired;
            player.RetiredSeasonYear = GameDatabaseService.Constants.CurrentSeasonYear;
            player.Condition = 100;
            player.ContractYears = 0;
            player.ContractWage = 0;
            player.ClubIsInMatchSquad = false;
            player.ClubFormationIndex = 0;
            player.ClubIsAvailableForPP = false;
            player.ClubIsAvailableForPK = false;
            player.ClubIsAvailableForSO = false;
            player.FormAttribute = EGamePlayerFormAttribute.None;
            ResetProperties(player);
            ResetMatchProperties(player);

            // Runs after all fields are reset and passes the ContractClub, which Retire leaves
            // set, with null.
            GameDatabaseService.DoCacheContractClubToActivePlayerList(player, player.ContractClub, null);
        }
    }
}
