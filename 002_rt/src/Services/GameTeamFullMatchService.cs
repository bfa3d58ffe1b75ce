/*
 * Simulates one minute of a team match and returns a GameTeamMatchAction carrying the outcome
 * flags, the players involved and the narration messages. SimulateTeamAction snapshots the score
 * and shootout counters from match.Progress, loads each side's tactics and formation for the
 * current minute, and then either picks an attacking side by roster quality and runs a standard
 * attack, power play or breakaway, or hands off to Shootout. Each scenario fills in the shared
 * action object step by step and calls GetMessagesForTeamAction for localized text. Players' match
 * form is nudged up or down as duels are won or lost. Nothing is written back to match.Progress
 * here.
 */
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services.Language;
using ELBELIA.RT.Services.Match;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services
{
    public static class GameTeamFullMatchService
    {
        /// <summary>
        /// homeMatchQueue and awayMatchQueue are indexed by match.Progress.Minute - 1, so Minute is
        /// read as 1-based and each queue needs at least Minute entries. The same queue value
        /// selects both the tactics and the formation players for that side.
        /// </summary>
        public static GameTeamMatchAction SimulateTeamAction(GameClubMatch match, List<int> homeMatchQueue, List<int> awayMatchQueue)
        {
            // Hardness is rolled once per action, between 25 and 75, and is the base threshold
            // that every later shot attempt must beat.
            var action = new GameTeamMatchAction
            {
                Hardness = GameRandomService.Random(25, 75),
                HomeScore = match.Progress.HomeScore,
                HomeShootoutAttempts = match.Progress.HomeShootoutAttempts,
                HomeShootoutGoals = match.Progress.HomeShootoutGoals,
                AwayScore = match.Progress.AwayScore,
                AwayShootoutAttempts = match.Progress.AwayShootoutAttempts,
                AwayShootoutGoals = match.Progress.AwayShootoutGoals
            };
            action.HomeClub = match.HomeClub;
            action.HomeTactics = match.HomeClub.MatchTactics.GetTacticsForIndex(homeMatchQueue[match.Progress.Minute - 1]);
            action.HomeMatchPlayers = GameDatabaseService.GetActiveCurrentPlayerListInFormation(match.HomeClub, false);
            action.HomeFormationPlayers = GamePlayerService.GetClubFormationPlayers(action.HomeMatchPlayers, homeMatchQueue[match.Progress.Minute - 1]);
            action.AwayClub = match.AwayClub;
            action.AwayTactics = match.AwayClub.MatchTactics.GetTacticsForIndex(awayMatchQueue[match.Progress.Minute - 1]);
            action.AwayMatchPlayers = GameDatabaseService.GetActiveCurrentPlayerListInFormation(match.AwayClub, false).ToList();
            action.AwayFormationPlayers = GamePlayerService.GetClubFormationPlayers(action.AwayMatchPlayers, awayMatchQueue[match.Progress.Minute - 1]);
            // Whole-roster quality sums set the odds of which club gets the attack. The
            // formation-specific lists built above are not used for this.
            var homeClubTotalQuality = GamePlayerService.GetPlayersExcept(action.HomeMatchPlayers).Sum(x => x.CurrentQuality);
            var awayClubTotalQuality = GamePlayerService.GetPlayersExcept(action.AwayMatchPlayers).Sum(x => x.CurrentQuality);
            var clubsPercents = (homeClubTotalQuality + awayClubTotalQuality).ToPercents(homeClubTotalQuality, awayClubTotalQuality);
            // The same roll feeds both the attacker and the defender assignment below, so one club
            // always ends up on each side. Home attacks when the roll is at or below Item1, which
            // is home's share.
            int random = GameRandomService.Random(min: 1, max: 100);
            if (match.Progress.Shootout == false)
            {
                if (action.IsClubMatch)
                {
                    action.AttackersClub = random <= clubsPercents.Item1 ? action.HomeClub : action.AwayClub;
                    action.DefendersClub = random <= clubsPercents.Item1 ? action.AwayClub : action.HomeClub;
                }
                // A fresh roll picks the scenario: 1 to 75 gives a standard attack (75%), 76 to 95
                // a power play (20%), and 96 to 100 a breakaway (5%).
                random = GameRandomService.Random(min: 1, max: 100);
                if (random <= 75)
                {
                    StandardAttack(action);
                }
                else if (random <= 95)
                {
                    PowerPlay(action);
                }
                else
                {
                    BreakAway(action);
                }
            }
            else
            {
                // Home shoots whenever it has taken no more attempts than away. Home therefore
                // opens each round and the teams alternate: with 2 attempts each home shoots next,
                // and with home 3 and away 2, away shoots.
                if (action.IsClubMatch)
                {
                    action.AttackersClub = match.Progress.HomeShootoutAttempts <= match.Progress.AwayShootoutAttempts ? action.HomeClub : action.AwayClub;
                    action.DefendersClub = match.Progress.HomeShootoutAttempts <= match.Progress.AwayShootoutAttempts ? action.AwayClub : action.HomeClub;
                }
                Shootout(action);
            }
            return action;
        }
        /// <summary>
        /// Chooses one of GameLanguageService.Count(key) text variants at random and loads the
        /// entry named "{key}-{index}". It splits that entry on "|" into separate messages,
        /// dropping empty pieces. Each piece has its player and club placeholders filled from the
        /// action's current state. Callers must therefore set Attackers, Attacker, Goalie and the
        /// like before asking for text that uses them.
        /// </summary>
        public static List<GameTeamMatchActionMessage> GetMessagesForTeamAction(GameTeamMatchAction action, string key)
        {
            var messages = new List<GameTeamMatchActionMessage>();
            // The variant index starts at 1, so the language entries for a key are expected to be
            // numbered from 1 up to the count.
            var messageIndex = GameRandomService.Random(min: 1, max: GameLanguageService.Count(key));
            var formattedStringMessageList = GameLanguageService.Get($"{key}-{messageIndex}").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var messageTemplate in formattedStringMessageList)
            {
                GameLanguageStringFormatter formatter = new GameLanguageStringFormatter(messageTemplate);
                formatter.AddParameter("@att_club", action.AttackersClub?.CurrentName ?? "");
                formatter.AddParameter("@def_club", action.DefendersClub?.CurrentName ?? "");
                // Names every attacker except the last, joined by ", ", then adds the localized
                // "and" and the last name. With attackers A, B and C this reads "A, B and C".
                formatter.AddParameter("@attackers", $"{string.Join(", ", action.Attackers?.Take(action.Attackers.Count - 1).Select(x => x.NameAndSurname))} {GameLanguageService.Get("and")} {action.Attackers.LastOrDefault()?.NameAndSurname}");
                formatter.AddParameter("@attacker", action.Attacker?.NameAndSurname ?? "");
                formatter.AddParameter("@defenders", $"{string.Join(", ", action.Defenders?.Take(action.Defenders.Count - 1).Select(x => x.NameAndSurname))} {GameLanguageService.Get("and")} {action.Defenders.LastOrDefault()?.NameAndSurname}");
                formatter.AddParameter("@defender", action.Defender?.NameAndSurname ?? "");
                formatter.AddParameter("@goalie", action.Goalie?.NameAndSurname ?? "");
                // Messages are only collected for club matches. In any other case the returned
                // list stays empty.
                if (action.IsClubMatch)
                {
                    GameClub messageBy;
                    // A template containing "att=" is attributed to the attacking club, one
                    // containing "def=" to the defending club, and any other template has no
                    // owning club.
                    if (messageTemplate.Contains("att=")) messageBy = action.AttackersClub;
                    else if (messageTemplate.Contains("def=")) messageBy = action.DefendersClub;
                    else messageBy = null;
                    messages.Add(new GameTeamMatchActionMessage(messageBy, formatter.GetFormattedText()));
                }
            }
            return messages;
        }
        /// <summary>
        /// Runs the standard attack in three stages. A tactics-weighted team contest decides
        /// whether the attack goes ahead or the defenders counter and swap roles. A one-on-one
        /// between a random attacker and a random defender follows. Only then come the hardness
        /// check and the shot against the goalie.
        /// </summary>
        private static void StandardAttack(GameTeamMatchAction action)
        {
            // The side assignment is derived from AttackersClub, which SimulateTeamAction has
            // already set.
            if (action.IsClubMatch)
            {
                action.AttackersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeTactics : action.AwayTactics;
                action.DefendersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayTactics : action.HomeTactics;
                action.Attackers = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeFormationPlayers : action.AwayFormationPlayers;
                action.Defenders = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayFormationPlayers : action.HomeFormationPlayers;
            }
            // The shared opening text is produced before any side swap, so it names the original
            // attacking club.
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-shared_flow"));
            // Each side's total quality is adjusted by its tactics: offensive for the attackers
            // and defensive for the defenders. The attackers keep possession when a 1 to 100 roll
            // is at or below their share, Item1.
            var attackingTeamQuality = GameClubService.GetOffensiveTacticsAdvantage(GamePlayerService.GetPlayersExceptTotalQuality(action.Attackers), action.AttackersTactics);
            var defendingTeamQuality = GameClubService.GetDefensiveTacticsAdvantage(GamePlayerService.GetPlayersExceptTotalQuality(action.Defenders), action.DefendersTactics);
            var attackersCounterAttackChance = (attackingTeamQuality + defendingTeamQuality).ToPercents(attackingTeamQuality, defendingTeamQuality);
            int chance = GameRandomService.Random(min: 1, max: 100);
            if (action.IsClubMatch)
            {
                var attackerClub = action.AttackersClub;
                var defenderClub = action.DefendersClub;
                if (chance <= attackersCounterAttackChance.Item1)
                {
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-main_flow"));
                    // The local copies taken above let the counter branch swap AttackersClub and
                    // DefendersClub without losing either reference.
                    action.AttackersClub = attackerClub;
                    action.DefendersClub = defenderClub;
                }
                else
                {
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-counter_flow"));
                    action.AttackersClub = defenderClub;
                    action.DefendersClub = attackerClub;
                }
            }
            // Tactics and player lists are derived again because the counter branch may have
            // swapped the clubs. Without this, the duel below would draw players from the wrong
            // formations.
            if (action.IsClubMatch)
            {
                action.AttackersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeTactics : action.AwayTactics;
                action.DefendersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayTactics : action.HomeTactics;
                action.Attackers = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeFormationPlayers : action.AwayFormationPlayers;
                action.Defenders = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayFormationPlayers : action.HomeFormationPlayers;
            }
            // Attacker, Defender and Goalie are picked only after the final sides are known. The
            // goalie comes from the defending formation.
            action.Attacker = GamePlayerService.GetRandomAttacker(action.Attackers);
            action.Defender = GamePlayerService.GetRandomDefender(action.Defenders);
            action.Goalie = GamePlayerService.GetGoalie(action.Defenders);
            // The attacking side's players selected through GetPlayersExcept with positions D and
            // G gain 0.05 form, and the matching players on the defending side lose 0.05.
            GamePlayerService.UpdatePlayersMatchForm(GamePlayerService.GetPlayersExcept(action.Attackers, new[] { EGamePlayerPosition.D, EGamePlayerPosition.G }), 0.05);
            GamePlayerService.UpdatePlayersMatchForm(GamePlayerService.GetPlayersExcept(action.Defenders, new[] { EGamePlayerPosition.D, EGamePlayerPosition.G }), -0.05);
            attackingTeamQuality = action.Attacker.CurrentQuality;
            defendingTeamQuality = action.Defender.CurrentQuality;
            // The one-on-one is the attacker's CurrentQuality against the defender's. The attacker
            // wins when the roll is at or below Item1.
            var attackerRetrieveChance = (attackingTeamQuality + defendingTeamQuality).ToPercents(attackingTeamQuality, defendingTeamQuality);
            chance = GameRandomService.Random(min: 1, max: 100);
            if (chance <= attackerRetrieveChance.Item1)
            {
                // Winning the duel gives the attacker 0.1 form and costs the defender 0.1 form,
                // before any shot is attempted.
                action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-one_on_one-main_flow"));
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, 0.1);
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Defender }, -0.1);
                // Each goal the attacking club already has adds 10 to the bar, which makes further
                // goals harder to score. For example, with Hardness 40 and two goals, the roll
                // must exceed 60 to reach a shot. The offset is 0 outside club matches.
                var attackerHardnessOffset = action.IsClubMatch ? (action.AttackersClub?.Id == action.HomeClub?.Id ? action.HomeScore * 10 : action.AwayScore * 10) : 0;
                chance = GameRandomService.Random(min: 1, max: 100);
                if (chance > action.Hardness + attackerHardnessOffset)
                {
                    // IsKey marks that the action reached a shot on the goalie, whatever the
                    // outcome.
                    action.IsKey = true;
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-shot_on_goalie-main_flow"));
                    attackingTeamQuality = action.Attacker.CurrentQuality;
                    var goalieQuality = action.Goalie.CurrentQuality;
                    // The shot is the attacker's quality against the goalie's. A roll at or below
                    // the attacker's share, Item1, scores.
                    var goalkeepingChance = (attackingTeamQuality + goalieQuality).ToPercents(attackingTeamQuality, goalieQuality);
                    chance = GameRandomService.Random(min: 1, max: 100);
                    if (chance <= goalkeepingChance.Item1)
                    {
                        action.IsGoal = true;
                        action.Scorer = action.Attacker;
                        // Assistant1 excludes the scorer, and Assistant2 excludes both the scorer
                        // and Assistant1. The attacker thus gains 0.1 form twice on a goal: once
                        // for the duel and once for the shot.
                        action.Assistant1 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Scorer);
                        action.Assistant2 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Attacker, action.Assistant1);
                        GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, 0.1);
                        GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, -0.1);
                        return;
                    }
                    // On a save the attacker loses 0.1 form and the goalie gains 0.05. The method
                    // returns so that the fall-through message for a failed hardness check is not
                    // added.
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-flying_puck-counter_flow"));
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, -0.1);
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, 0.05);
                    return;
                }
                // This point is reached only when the duel was won but the roll did not beat the
                // hardness bar. No shot follows and no further form change is made.
                action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-shot_on_goalie-counter_flow"));
            }
            else
            {
                action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-standard_attack-one_on_one-counter_flow"));
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, -0.1);
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Defender }, 0.1);
            }
        }
        /// <summary>
        /// A breakaway skips both the team contest and the one-on-one. The sides stay as
        /// SimulateTeamAction set them, and the action goes straight to the hardness check and a
        /// shot on the goalie.
        /// </summary>
        private static void BreakAway(GameTeamMatchAction action)
        {
            if (action.IsClubMatch)
            {
                action.AttackersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeTactics : action.AwayTactics;
                action.DefendersTactics = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayTactics : action.HomeTactics;
                action.Attackers = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeFormationPlayers : action.AwayFormationPlayers;
                action.Defenders = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayFormationPlayers : action.HomeFormationPlayers;
                // The players for the message placeholders are chosen before the shared text is
                // built. A Defender is picked here even though only the goalie takes part in the
                // outcome.
                action.Attacker = GamePlayerService.GetRandomAttacker(action.Attackers);
                action.Defender = GamePlayerService.GetRandomDefender(action.Defenders);
                action.Goalie = GamePlayerService.GetGoalie(action.Defenders);
            }
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-breakaway-shared_flow"));
            var attackerHardnessOffset = action.IsClubMatch ? (action.AttackersClub?.Id == action.HomeClub?.Id ? action.HomeScore * 10 : action.AwayScore * 10) : 0;
            // Uses the same threshold as the standard attack: Hardness plus 10 for each goal the
            // attacking club already has. When the roll does not beat it, the method ends with
            // only the shared message and no form change.
            if (GameRandomService.Random(min: 1, max: 100) > action.Hardness + attackerHardnessOffset)
            {
                action.IsKey = true;
                action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-player_goalie-main_flow"));
                var attackingTeamQuality = action.Attacker.CurrentQuality;
                var defendingTeamQuality = action.Goalie.CurrentQuality;
                // The attacker's quality is set against the goalie's. A roll at or below Item1
                // scores.
                var goalkeepingChance = (attackingTeamQuality + defendingTeamQuality).ToPercents(attackingTeamQuality, defendingTeamQuality);
                if (GameRandomService.Random(min: 1, max: 100) <= goalkeepingChance.Item1)
                {
                    action.IsGoal = true;
                    action.Scorer = action.Attacker;
                    action.Assistant1 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Scorer);
                    action.Assistant2 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Attacker, action.Assistant1);
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, 0.1);
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, -0.1);
                    return;
                }
                // A saved breakaway moves form the same way as a saved standard shot: -0.1 for the
                // attacker and +0.05 for the goalie.
                action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-flying_puck-counter_flow"));
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, -0.1);
                GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, 0.05);
            }
        }
        /// <summary>
        /// The power play draws from the full match rosters rather than the formation lists. The
        /// attacking side keeps only players flagged ClubIsAvailableForPP and the defending side
        /// only those flagged ClubIsAvailableForPK. The outcome is decided by two team-total
        /// contests after the hardness check.
        /// </summary>
        private static void PowerPlay(GameTeamMatchAction action)
        {
            List<GamePlayer> attackers = null;
            List<GamePlayer> defenders = null;
            if (action.IsClubMatch)
            {
                attackers = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeMatchPlayers : action.AwayMatchPlayers;
                defenders = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayMatchPlayers : action.HomeMatchPlayers;
            }
            // Going through every EGamePlayerPosition value appends the eligible players grouped
            // in enum order. The players are added to whatever action.Attackers and
            // action.Defenders already contain.
            foreach (EGamePlayerPosition position in Enum.GetValues(typeof(EGamePlayerPosition)))
            {
                var positionAttackers = GamePlayerService.GetPlayers(attackers, new[] { position }).Where(x => x.ClubIsAvailableForPP).ToList();
                action.Attackers.AddRange(positionAttackers);
                var positionDefenders = GamePlayerService.GetPlayers(defenders, new[] { position }).Where(x => x.ClubIsAvailableForPK).ToList();
                action.Defenders.AddRange(positionDefenders);
            }
            action.Attacker = GamePlayerService.GetRandomAttacker(action.Attackers);
            // The goalie is taken from the defending side's full roster, not from the PK-filtered
            // list, so it does not depend on the ClubIsAvailableForPK flag. No individual Defender
            // is chosen, so the @defender placeholder in power play text renders empty.
            action.Goalie = GamePlayerService.GetFirstGoalie(defenders);
            // The three shared texts are always emitted, in the order a, b, c, before any roll is
            // made.
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-power_play-shared_flow-a"));
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-power_play-shared_flow-b"));
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-power_play-shared_flow-c"));
            var attackerHardnessOffset = action.IsClubMatch ? (action.AttackersClub?.Id == action.HomeClub?.Id ? action.HomeScore * 10 : action.AwayScore * 10) : 0;
            // The hardness bar, Hardness plus 10 for each goal the attacking club already has,
            // must be beaten first. Failing it, or losing the team contest below, ends the action
            // with no form change and no extra message.
            if (GameRandomService.Random(min: 1, max: 100) > action.Hardness + attackerHardnessOffset)
            {
                var attackingTeamQuality = GamePlayerService.GetPlayersExceptTotalQuality(action.Attackers);
                var defendingTeamQuality = GamePlayerService.GetPlayersExceptTotalQuality(action.Defenders);
                // The PP unit's total quality is set against the PK unit's, with no tactics
                // adjustment, unlike the standard attack.
                var attackersChance = (attackingTeamQuality + defendingTeamQuality).ToPercents(attackingTeamQuality, defendingTeamQuality);
                if (GameRandomService.Random(min: 1, max: 100) <= attackersChance.Item1)
                {
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-power_play-main_flow-a"));
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-power_play-main_flow-b"));
                    action.IsKey = true;
                    attackingTeamQuality = GamePlayerService.GetPlayersExceptTotalQuality(action.Attackers);
                    var goalieQuality = action.Goalie.CurrentQuality;
                    // The finishing shot sets the whole PP unit's total quality against the
                    // goalie's single CurrentQuality. It is not decided by the chosen attacker
                    // alone.
                    var goalkeepingChance = (attackingTeamQuality + goalieQuality).ToPercents(attackingTeamQuality, goalieQuality);
                    if (GameRandomService.Random(min: 1, max: 100) <= goalkeepingChance.Item1)
                    {
                        action.IsGoal = true;
                        // The randomly picked Attacker is credited as scorer. The assists are
                        // drawn from the PP unit, excluding the scorer and then Assistant1.
                        action.Scorer = action.Attacker;
                        action.Assistant1 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Scorer);
                        action.Assistant2 = GamePlayerService.GetRandomAssistant(action.Attackers, action.Attacker, action.Assistant1);
                        GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, 0.1);
                        GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, -0.1);
                        return;
                    }
                    action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-flying_puck-counter_flow"));
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Attacker }, -0.1);
                    GamePlayerService.UpdatePlayersMatchForm(new List<GamePlayer> { action.Goalie }, 0.05);
                }
            }
        }
        /// <summary>
        /// Resolves one shootout attempt for the side already chosen by attempt counts. Shooters
        /// come from the full roster, best first, and take turns by attempt number.
        /// </summary>
        private static void Shootout(GameTeamMatchAction action)
        {
            if (action.IsClubMatch)
            {
                action.Attackers = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeMatchPlayers : action.AwayMatchPlayers;
                action.Defenders = action.AttackersClub.Id == action.HomeClub.Id ? action.AwayMatchPlayers : action.HomeMatchPlayers;
                // Shooters are sorted by CurrentQuality, highest first. The list is then narrowed
                // to players flagged ClubIsAvailableForSO, and the whole sorted list is used when
                // no player is flagged.
                var shooters = GamePlayerService.GetPlayersExcept(action.Attackers).OrderByDescending(x => x.CurrentQuality).ToList();
                action.Attackers = shooters.Where(x => x.ClubIsAvailableForSO).ToList();
                if (action.Attackers.Count == 0) action.Attackers = shooters;
                var attempt = action.AttackersClub.Id == action.HomeClub.Id ? action.HomeShootoutAttempts : action.AwayShootoutAttempts;
                // The attempt count wraps around the shooter list by repeated subtraction. For
                // example, 7 attempts with 3 shooters gives 7 - 3 = 4, then 4 - 3 = 1, so shooter
                // index 1 takes this attempt.
                for (; attempt >= action.Attackers.Count; attempt -= action.Attackers.Count) { }
                action.Attacker = action.Attackers[attempt];
                // The goalie is the first one found on the opposing full roster.
                action.Goalie = GamePlayerService.GetFirstGoalie(action.Defenders);
            }
            var attackingTeamQuality = action.Attacker.CurrentQuality;
            var defendingTeamQuality = action.Goalie.CurrentQuality;
            // Only the shooter's quality against the goalie's decides the attempt. Hardness, the
            // score and form play no part in a shootout.
            var goalkeepingChance = (attackingTeamQuality + defendingTeamQuality).ToPercents(attackingTeamQuality, defendingTeamQuality);
            var chance = GameRandomService.Random(min: 1, max: 100);
            // Every shootout attempt counts as a key action.
            action.IsKey = true;
            // The round header is added only on home attempts, and home always shoots first in a
            // round. It shows the 1-based round number and the current shootout score, for example
            // "3. <series text> (1:2)".
            if (action.AttackersClub.Id == action.HomeClub.Id)
            {
                action.Messages.Add(new GameTeamMatchActionMessage($"{action.HomeShootoutAttempts + 1}. {GameLanguageService.Get("shootouts_serie").ToLower()} ({action.HomeShootoutGoals}:{action.AwayShootoutGoals})"));
            }
            // These three messages are added before the result is known, so they describe the
            // attempt whatever its outcome.
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-shootout-shared_flow"));
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-shootout-main_flow"));
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-player_goalie-main_flow"));
            if (chance <= goalkeepingChance.Item1)
            {
                // A shootout goal sets only IsGoal and Scorer. No assists are given and no player
                // form changes.
                action.IsGoal = true;
                action.Scorer = action.Attacker;
                return;
            }
            // A missed attempt adds the save narration and leaves the shootout counters untouched.
            action.Messages.AddRange(GetMessagesForTeamAction(action, key: "action-flying_puck-counter_flow"));
        }
    }
}
