/*
 * Helpers that run a club's squad between matches: position quotas read from game settings,
 * automatic roster refills, the match lineup with its special-team units, and line tactics.
 * AutoPopulateRoster runs three fills in a fixed order: recall loaned players from the farm club,
 * sign free agents, then generate new players. Each fill recounts the roster, so later steps only
 * cover what earlier ones left short. User clubs are skipped by the fills, lineup and tactics
 * unless automatic mode is on; lineup and tactics also accept force. Lineup work changes player
 * flags in place, and tactics work writes into club.Tactics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using RT.Shared;

namespace ELBELIA.RT.Services
{
  public static class GameClubService
  {
    /// <summary>
    /// Derives the club's quality by passing InLeagueQuality through PercentsToValue, with the
    /// league's minimum and maximum quality as bounds.
    /// </summary>
    public static Int32 GetClubCurrentQuality(GameClub club)
    {
      return club.InLeagueQuality.PercentsToValue(club.LeagueMinQuality, club.LeagueMaxQuality);
    }

    /// <summary>
    /// Only G and D have their own quota. Every other position, such as LW, C or RW, falls to the
    /// default and shares the attacker value.
    /// </summary>
    public static Int32 GetMinimumPlayersCount(EGamePlayerPosition position)
    {
      switch (position)
      {
        case EGamePlayerPosition.G:
          return GameSettingsService.MinimumGoalies;
        case EGamePlayerPosition.D:
          return GameSettingsService.MinimumDefenders;
        default:
          return GameSettingsService.MinimumAttackers;
      }
    }

    /// <summary>
    /// Same mapping as the minimum, but for optimum counts; forwards share the attacker value.
    /// </summary>
    public static Int32 GetOptimumPlayersCount(EGamePlayerPosition position)
    {
      switch (position)
      {
        case EGamePlayerPosition.G:
          return GameSettingsService.OptimumGoalies;
        case EGamePlayerPosition.D:
          return GameSettingsService.OptimumDefenders;
        default:
          return GameSettingsService.OptimumAttackers;
      }
    }

    /// <summary>
    /// Same mapping again, for the maximum counts.
    /// </summary>
    public static Int32 GetMaximumPlayersCount(EGamePlayerPosition position)
    {
      switch (position)
      {
        case EGamePlayerPosition.G:
          return GameSettingsService.MaximumGoalies;
        case EGamePlayerPosition.D:
          return GameSettingsService.MaximumDefenders;
        default:
          return GameSettingsService.MaximumAttackers;
      }
    }

    /// <summary>
    /// Assigns the club's planned Tactics as the tactics used for the match.
    /// </summary>
    public static void ResetMatchProperties(GameClub club)
    {
      club.MatchTactics = club.Tactics;
    }

    public static Double GetAverageRosterAge(GameClub club)
    {
      return GetAverageRosterAge(GameDatabaseService.GetActiveCurrentPlayerList(club, true));
    }

    /// <summary>
    /// The empty check avoids calling Average on an empty list, which throws for a non-nullable
    /// sequence. The result is rounded to one decimal, so ages 20, 21 and 23 give 21.3.
    /// </summary>
    public static Double GetAverageRosterAge(List<GamePlayer> playerList)
    {
      if (playerList.Count > 0)
      {
        return Math.Round(playerList.Average(x => x.Age), 1);
      }
      return 0;
    }


    #region Roster management
    /// <summary>
    /// The order matters because each step recounts the roster: recalled farm players can cover a
    /// shortfall before free agents are signed, and new players are generated only for what is
    /// still missing.
    /// </summary>
    public static void AutoPopulateRoster(GameClub club)
    {
      AutoPopulateRosterWithLoanedToFarmPlayers(club);
      AutoPopulateRosterWithFreePlayers(club);
      AutoPopulateRosterWithNewPlayers(club);
    }
    
    /// <summary>
    /// Метод, возвращающий в основу "потерянных" игроков, которым подошёл срок возвращения из фарм-клуба.
    /// </summary>
    private static void AutoPopulateRosterWithLoanedToFarmPlayers(GameClub club)
    {
      // A user club is left alone unless the game runs in automatic mode.
      if (club.IsUserClub && !GameSettingsService.AutomaticMode)
      {
        return;
      }
      // A null pair means the club has no farm club to recall from.
      var pair = GameDatabaseService.GetMajorClubPair(club);
      if (pair == null)
      {
        return;
      }
      // The farm club's match of the day may be running alongside (GameFlowService.ExecuteMatches): its lines stay whole.
      var minorClubPlays = GameDatabaseService.GetClubMatchListForCurrentDate().Any(x => !x.WasPlayed && (x.HomeClub?.Id == pair.MinorClub.Id || x.AwayClub?.Id == pair.MinorClub.Id));

      foreach (EGamePlayerPosition position in Enum.GetValues(typeof (EGamePlayerPosition)))
      {
        var min = GetMinimumPlayersCount(position);
        var populatedRoster = GameDatabaseService.GetActiveCurrentPlayerList(club, position, true);
        var minorClubRoster = GameDatabaseService.GetActiveCurrentPlayerList(pair.MinorClub, position, false);
        // Counts only healthy players at this position. With a minimum of 2 and one healthy
        // player, one recall is attempted; zero or a negative value skips the loop.
        var neededPlayersCount = min - populatedRoster.Count(x => !x.IsInjured);
        for (var i = 0; i < neededPlayersCount; i++)
        {
          // Candidates are farm players under contract to this club who have a loan club set,
          // ranked by current quality. While the farm club still has an unplayed match today,
          // players in its match squad are left out.
          var playersToUnload = minorClubRoster.Where(x => x.ContractClub.Id == club.Id && x.LoanClub != null && !(minorClubPlays && x.ClubIsInMatchSquad)).OrderByDescending(x => x.CurrentQuality).ToList();
          if (!playersToUnload.Any())
          {
            // Stops early when the farm club has nobody left to send back, leaving the rest to the
            // later fills.
            break;
          }
          GameTransferService.UnloanContract(playersToUnload.First(), false);
        }
      }
    }

    /// <summary>
    /// Метод, нанимающий бесклубных игроков, которые при этом хотят в ваш клуб.
    /// </summary>
    private static void AutoPopulateRosterWithFreePlayers(GameClub club)
    {
      if (club.IsUserClub && !GameSettingsService.AutomaticMode)
      {
        return;
      }
      // No free-agent signings once the current date is past the league's transfer deadline.
      if (GameDatabaseService.Constants.CurrentDate > GameLeagueService.GetTransferDeadline(club.League))
      {
        return;
      }

      foreach (EGamePlayerPosition position in Enum.GetValues(typeof (EGamePlayerPosition)))
      {
        var min = GetMinimumPlayersCount(position);
        var max = GetOptimumPlayersCount(position);
        // The whole roster is fetched again for each position, so signings made for earlier
        // positions count toward the foreigner tally.
        var roster = GameDatabaseService.GetActiveCurrentPlayerList(club, true);
        var exceptions = roster.Count(x => x.Nation.Id != club.Nation.Id);
        // Fills up to the optimum, or up to the minimum of healthy players, whichever needs more.
        // For example, with optimum 4, minimum 3 and four players of whom two are injured, the
        // result is max(4-4, 3-2) = 1.
        var neededPlayersCount = Math.Max(max - roster.Count(x => x.Position == position), min - roster.Count(x => x.Position == position && !x.IsInjured));
        for (var i = 0; i < neededPlayersCount; i++)
        {
          // The free list is fetched again on each pass, so a player signed on the previous pass
          // is not offered twice.
          var freelancers = GameDatabaseService.GetFreePlayerList();
          var availableFreelancers = new List<GamePlayer>();
          if (club.League.Schedule == EGameLeagueSchedule.NHL)
          {
            // In NHL-schedule leagues, free agents whose rights this club owns are preferred. The
            // quality window runs from club quality minus 5 to plus 10, and the club's own former
            // contract players are excluded.
            availableFreelancers = freelancers.Where(x => (x.IsContractExpired) && (x.ContractClub?.Id != club.Id) && (x.Position == position) && (x.Quality.InRange(club.CurrentQuality - 5, club.CurrentQuality + 10)) && (x.RightsOwnerClub?.Id == club.Id)).ToList();
            // The fallback takes only players with no rights owner, so players whose rights belong
            // to another club are never signed here.
            if (!availableFreelancers.Any())
              availableFreelancers = freelancers.Where(x => (x.IsContractExpired) && (x.ContractClub?.Id != club.Id) && (x.Position == position) && (x.Quality.InRange(club.CurrentQuality - 5, club.CurrentQuality + 10)) && (x.RightsOwnerClub == null)).ToList();
          }
          else
          {
            // Other leagues first look for players of the club's nation or the league's nation,
            // within the same quality window.
            availableFreelancers = freelancers.Where(x => (x.IsContractExpired) && (x.Nation.Id == club.Nation.Id || x.Nation == club.League.Nation) && (x.ContractClub?.Id != club.Id) && (x.Position == position) && (x.Quality.InRange(club.CurrentQuality - 5, club.CurrentQuality + 10))).ToList();
            // Any nationality is accepted only while the foreigner count is below the league's
            // ForeignersLimit.
            if (!availableFreelancers.Any() && (exceptions < club.League.ForeignersLimit))
              availableFreelancers = freelancers.Where(x => (x.IsContractExpired) && (x.ContractClub?.Id != club.Id) && (x.Position == position) && (x.Quality.InRange(club.CurrentQuality - 5, club.CurrentQuality + 10))).ToList();
          }
          if (!availableFreelancers.Any())
            break;
          // Picks a random candidate by index, between 0 and Count-1.
          var player = availableFreelancers[GameRandomService.Random(0, availableFreelancers.Count-1)];
          // In NHL leagues, players with a rights owner get a contract length of 3 at the rookie
          // wage. Everyone else gets a random length from 1 to 3 at the optimal wage for that
          // player.
          if ((club.League.IsNHL) && (player.RightsOwnerClub != null))
            GameTransferService.SignContract(player, club, 3, GameFinancesService.GetRookiePlayerWage(club));
          else
            GameTransferService.SignContract(player, club, GameRandomService.Random(1, 3), GameFinancesService.GetOptimalPlayerWage(player, club));

          // Keeps the foreigner tally current, so the limit check applies to signings made later
          // in the same call.
          if (player.Nation.Id != club.Nation.Id && player.Nation != club.League.Nation)
            exceptions++;
        }
      }
    }

    /// <summary>
    /// Метод, генерирующий нового игрока нужной позиции в основу при отсутствии соответствующих ходовых игроков настоящего.
    /// </summary>
    private static void AutoPopulateRosterWithNewPlayers(GameClub club)
    {
      if (club.IsUserClub && !GameSettingsService.AutomaticMode)
      {
        return;
      }
      foreach (EGamePlayerPosition position in Enum.GetValues(typeof (EGamePlayerPosition)))
      {
        var min = GetMinimumPlayersCount(position);
        var max = GetOptimumPlayersCount(position);
        var roster = GameDatabaseService.GetActiveCurrentPlayerList(club, position, true);
        // New players are generated only to reach the minimum of healthy players, not the optimum.
        var neededPlayersCount = min - roster.Count(x => !x.IsInjured);
        for (var i = 0; i < neededPlayersCount; i++)
        {
          var player = GameGeneratorService.GetPlayerForClub(club, position, !club.League.IsNHL, club.League.IsNHL);
          // The generated player is inserted into the database before the contract is signed.
          GameDatabaseService.InsertPlayer(player);
          // Contract length is 1 in NHL leagues and 2 elsewhere.
          int lenght = club.League.IsNHL ? 1 : 2;
          int wage = GameFinancesService.GetOptimalPlayerWage(player, club);
          GameTransferService.SignContract(player, club, lenght, wage);
        }
      }
    }

    #endregion


    #region Formations management
    public static void ClearFormationsForClub(GameClub club)
    {
      // Clears lineup, formation and special-team flags for every active player, leaving no one
      // selected.
      foreach (var player in GameDatabaseService.GetActiveCurrentPlayerList(club, true).ToList())
      {
        player.ClubIsInMatchSquad = false;
        player.ClubFormationIndex = 0;
        player.ClubIsAvailableForPP = false;
        player.ClubIsAvailableForPK = false;
        player.ClubIsAvailableForSO = false;
      }
    }

    /// <summary>
    /// Метод, заполняющий состав для матча. В первую очередь отбирается самый сильный скелет, без сильных дыр на позициях,
    /// после чего определяются специалисты в большинстве, меньшинстве и буллитах.
    /// </summary>
    public static List<GamePlayer> AutoFormationsForClub(GameClub club, Boolean force = false)
    {
      // Returns null for a user club in manual mode unless forced, so callers must handle a null
      // result.
      if (club.IsUserClub && !GameSettingsService.AutomaticMode && !force)
      {
        return null;
      }

      var roster = GameDatabaseService.GetActiveCurrentPlayerList(club, true);
      // All flags are reset first, so a player dropped from the lineup keeps no old formation or
      // special-team mark.
      foreach (var player in roster)
      {
        player.ClubIsInMatchSquad = false;
        player.ClubFormationIndex = 0;
        player.ClubIsAvailableForPP = false;
        player.ClubIsAvailableForPK = false;
        player.ClubIsAvailableForSO = false;
      }

      foreach (EGamePlayerPosition position in Enum.GetValues(typeof (EGamePlayerPosition)))
      {
        var min = GetMinimumPlayersCount(position);
        // Healthy players at the position, strongest first, with older players ahead on equal
        // quality. Only the top minimum-count players are picked.
        var squad = roster.Where(x => !x.IsInjured).Where(x => x.Position == position).OrderByDescending(x => x.CurrentQuality).ThenByDescending(x => x.Age).ToList();
        for (var i = 0; i < Math.Min(squad.Count, min); i++)
        {
          squad[i].ClubIsInMatchSquad = true;
          // Defenders are paired, so indexes 0 and 1 go to formation 1 and indexes 2 and 3 to
          // formation 2. Other positions get one formation each, with index 0 going to formation
          // 1.
          squad[i].ClubFormationIndex = position == EGamePlayerPosition.D ? i/2 + 1 : i + 1;
        }
      }

      // Selected skaters are ranked by age plus quality. A player aged 30 with quality 70 scores
      // 100 and comes before one aged 22 with quality 75, who scores 97.
      var squadList = roster.Where(x => x.Position != EGamePlayerPosition.G).Where(x => x.ClubIsInMatchSquad).OrderByDescending(x => x.Age + x.CurrentQuality).ToList();
      // The power-play unit takes the two best defenders, then the best LW, C and RW, each only if
      // one exists.
      if (squadList.Any(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP).ClubIsAvailableForPP = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP).ClubIsAvailableForPP = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.LW && !x.ClubIsAvailableForPP))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.LW && !x.ClubIsAvailableForPP).ClubIsAvailableForPP = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.C && !x.ClubIsAvailableForPP))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.C && !x.ClubIsAvailableForPP).ClubIsAvailableForPP = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.RW && !x.ClubIsAvailableForPP))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.RW && !x.ClubIsAvailableForPP).ClubIsAvailableForPP = true;
      }
      // The penalty-kill unit takes two defenders, one centre and one winger, chosen only from
      // players not already on the power play, so the two units never share a skater.
      if (squadList.Any(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK).ClubIsAvailableForPK = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.D && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK).ClubIsAvailableForPK = true;
      }
      if (squadList.Any(x => x.Position == EGamePlayerPosition.C && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK))
      {
        squadList.First(x => x.Position == EGamePlayerPosition.C && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK).ClubIsAvailableForPK = true;
      }
      if (squadList.Any(x => ((x.Position == EGamePlayerPosition.LW) || (x.Position == EGamePlayerPosition.RW)) && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK))
      {
        squadList.First(x => ((x.Position == EGamePlayerPosition.LW) || (x.Position == EGamePlayerPosition.RW)) && !x.ClubIsAvailableForPP && !x.ClubIsAvailableForPK).ClubIsAvailableForPK = true;
      }

      // Shootout takers are the top five selected forwards by the same age-plus-quality score.
      // Defenders and goalies are excluded, and fewer than five are marked if fewer forwards were
      // selected.
      squadList = roster.Where(x => x.Position != EGamePlayerPosition.G).Where(x => x.Position != EGamePlayerPosition.D).Where(x => x.ClubIsInMatchSquad).OrderByDescending(x => x.Age + x.CurrentQuality).Take(5).ToList();
      var squadCountStart = squadList.Count;
      for (Int32 i = 0; i < squadCountStart; i++)
      {
        squadList[i].ClubIsAvailableForSO = true;
      }

      // Returns every player flagged for the match squad, goalies included.
      return roster.Where(x => x.ClubIsInMatchSquad).ToList();
    }
    #endregion


    #region Tactics management
    public static void ClearTacticsForClub(GameClub club)
    {
      club.Tactics.TacticsF1 = EGameFormationTactics.Offensive;
      club.Tactics.TimeF1 = EGameFormationTime.Above;

      club.Tactics.TacticsF2 = EGameFormationTactics.Normal;
      club.Tactics.TimeF2 = EGameFormationTime.Average;

      club.Tactics.TacticsF3 = EGameFormationTactics.Counter;
      club.Tactics.TimeF3 = EGameFormationTime.Average;

      club.Tactics.TacticsF4 = EGameFormationTactics.Defensive;
      club.Tactics.TimeF4 = EGameFormationTime.Below;
    }

    /// <summary>
    /// Метод, автоматически выставляющий подходящую тактику для матча в зависимости от того, играет ли клуб дома или в гостях.
    /// </summary>
    public static void AutoTacticsForClub(GameClub club, GameClubMatch match, Boolean force = false)
    {
      if (club.IsUserClub && !GameSettingsService.AutomaticMode && !force)
      {
        return;
      }

      if (match == null)
      {
        club.Tactics.TacticsF1 = EGameFormationTactics.Offensive;
        club.Tactics.TimeF1 = EGameFormationTime.Above;

        club.Tactics.TacticsF2 = EGameFormationTactics.Normal;
        club.Tactics.TimeF2 = EGameFormationTime.Average;

        club.Tactics.TacticsF3 = EGameFormationTactics.Counter;
        club.Tactics.TimeF3 = EGameFormationTime.Below;

        club.Tactics.TacticsF4 = EGameFormationTactics.Defensive;
        club.Tactics.TimeF4 = EGameFormationTime.Below;
        return;
      }

      // At home the lines lean to attack with more ice time. A club that is neither home nor away
      // keeps its tactics unchanged.
      if (match.HomeClub.Id == club.Id)
      {
        club.Tactics.TacticsF1 = EGameFormationTactics.Offensive;
        club.Tactics.TimeF1 = EGameFormationTime.Above;

        club.Tactics.TacticsF2 = EGameFormationTactics.Normal;
        club.Tactics.TimeF2 = EGameFormationTime.Above;

        club.Tactics.TacticsF3 = EGameFormationTactics.Normal;
        club.Tactics.TimeF3 = EGameFormationTime.Average;

        club.Tactics.TacticsF4 = EGameFormationTactics.Counter;
        club.Tactics.TimeF4 = EGameFormationTime.Average;
      }
      else if (match.AwayClub.Id == club.Id)
      {
        club.Tactics.TacticsF1 = EGameFormationTactics.Normal;
        club.Tactics.TimeF1 = EGameFormationTime.Average;

        club.Tactics.TacticsF2 = EGameFormationTactics.Normal;
        club.Tactics.TimeF2 = EGameFormationTime.Below;

        club.Tactics.TacticsF3 = EGameFormationTactics.Counter;
        club.Tactics.TimeF3 = EGameFormationTime.Below;

        club.Tactics.TacticsF4 = EGameFormationTactics.Defensive;
        club.Tactics.TimeF4 = EGameFormationTime.Minimum;
      }
    }

    /// <summary>
    /// Overflow and Offensive reduce the defensive value by 30 and 15 through PercentsToValue,
    /// while Counter and Defensive raise it by the same amounts. Normal and any other tactic return
    /// the value unchanged.
    /// </summary>
    public static Int32 GetDefensiveTacticsAdvantage(Int32 value, EGameFormationTactics tactics)
    {
      switch (tactics)
      {
        case EGameFormationTactics.Overflow:
          return value - 30.PercentsToValue(value);
        case EGameFormationTactics.Offensive:
          return value - 15.PercentsToValue(value);
        case EGameFormationTactics.Counter:
          return value + 15.PercentsToValue(value);
        case EGameFormationTactics.Defensive:
          return value + 30.PercentsToValue(value);
        default:
          return value;
      }
    }

    /// <summary>
    /// Mirrors the defensive adjustment with opposite signs, so a tactic that lowers defence raises
    /// attack by the same amount.
    /// </summary>
    public static Int32 GetOffensiveTacticsAdvantage(Int32 value, EGameFormationTactics tactics)
    {
      switch (tactics)
      {
        case EGameFormationTactics.Overflow:
          return value + 30.PercentsToValue(value);
        case EGameFormationTactics.Offensive:
          return value + 15.PercentsToValue(value);
        case EGameFormationTactics.Counter:
          return value - 15.PercentsToValue(value);
        case EGameFormationTactics.Defensive:
          return value - 30.PercentsToValue(value);
        default:
          return value;
      }
    }
    #endregion
  }
}
