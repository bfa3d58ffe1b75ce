/*
 * Computes prices, durations and due dates for three kinds of club upgrades (background level,
 * stadium capacity and facilities), and applies those that fall due. Each Schedule method prices
 * the upgrade, charges it to the finances diary only for the user's club, and stores a due date
 * counted from the game's current date. The RemoveFinished...ForAll methods apply every stored
 * upgrade whose date equals the current date and report whether the user's club changed. The file
 * also builds localized names, benefit texts and icon URIs for facilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Services
{
  public static class GameFacilityService
  {
    /// <summary>
    /// Levels 1 to 5 take 30, 90, 180, 360 and 720 days; any other value throws.
    /// </summary>
    public static int GetBackgroundLevelUpgradeDurationInDays(int level)
    {
      switch (level)
      {
        case 1: return 30;
        case 2: return 90;
        case 3: return 180;
        case 4: return 360;
        case 5: return 720;
        default: throw new NotSupportedException($"Background level value [{level}] is not supported!");
      }
    }

    public static DateTime? GetBackgroundLevelUpgradeDate(int level)
    {
      int days = GetBackgroundLevelUpgradeDurationInDays(level);
      return GameDatabaseService.Constants.CurrentDate.AddDays(days);
    }

    /// <summary>
    /// The price is a multiple of OptimalMonthWages: with wages of 50,000, level 3 costs 6 × 50,000
    /// = 300,000.
    /// </summary>
    public static int GetBackgroundLevelUpgradePrice(GameClub club, int level)
    {
      int wages = club.OptimalMonthWages;
      switch (level)
      {
        case 1: return wages;
        case 2: return 3 * wages;
        case 3: return 6 * wages;
        case 4: return 9 * wages;
        case 5: return 12 * wages;
        default: throw new NotSupportedException($"Background level value [{level}] is not supported!");
      }
    }

    /// <summary>
    /// The level argument only sets the price and the duration. On completion BackgroundLevel rises
    /// by exactly one, whatever level was passed.
    /// </summary>
    public static void ScheduleBackgroundLevelUpgrade(GameClub club, int level)
    {
      int price = GetBackgroundLevelUpgradePrice(club, level);
      if (club.IsUserClub)
      {
        // The amount is negated so it is booked as an expense. Other clubs get the upgrade without
        // any diary entry.
        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Upgrades, -1 * price, null);
      }
      // Any pending background upgrade date is overwritten.
      club.BackgroundUpgradeDate = GetBackgroundLevelUpgradeDate(level);
    }

    public static bool RemoveFinishedBackgroundLevelUpgradeForAll()
    {
      List<GameClub> changed = new List<GameClub>();
      foreach (GameClub club in GameDatabaseService.GetClubList(true))
      {
        // An upgrade applies only on the day equal to its stored date. A null date never matches.
        if (GameDatabaseService.Constants.CurrentDate == club.BackgroundUpgradeDate)
        {
          club.BackgroundLevel++;
          club.BackgroundUpgradeDate = null;
          changed.Add(club);
        }
      }
      // Tells the caller whether the user's club was among those upgraded.
      return changed.Any(x => x.IsUserClub);
    }

    #region Stadiums
    public static int GetStadiumCapacityMaxCapacity(GameClub club)
    {
      int level = club.BackgroundLevel;
      // The cap grows by 4000 per background level: level 0 allows 4000 and level 2 allows 12,000.
      return (level+1) * 4000;
    }
    
    /// <summary>
    /// Setiap peningkatan kapasitas sebesar 100 membutuhkan waktu 7 hari.
    /// </summary>
    public static int GetStadiumCapacityUpgradeDurationInDays(int capacity)
    {
      // Integer division truncates. 250 seats take 2 × 7 = 14 days, and fewer than 100 seats take
      // 0 days, so their due date is the current date.
      return (capacity / 100) * 7;
    }

    public static DateTime? GetStadiumCapacityUpgradeDate(int capacity)
    {
      int days = GetStadiumCapacityUpgradeDurationInDays(capacity);
      return GameDatabaseService.Constants.CurrentDate.AddDays(days);
    }

    /// <summary>
    /// Harga peningkatan kapasitas stadion: OptimalMonthWages per 1000 dikali kapasitas.
    /// </summary>
    public static int GetStadiumCapacityUpgradePrice(GameClub club, int capacity)
    {
      // The division happens first and drops the remainder. Wages of 50,500 give 50 × capacity,
      // and wages under 1000 make the price 0.
      return club.OptimalMonthWages / 1000 * capacity;
    }

    public static void ScheduleStadiumCapacityUpgrade(GameClub club, int capacity)
    {
      int price = GetStadiumCapacityUpgradePrice(club, capacity);
      if (club.IsUserClub)
      {
        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Upgrades, -1 * price, null);
      }
      // Both the date and the increment are stored, because the increment is added to
      // StadiumCapacity only when the date arrives.
      club.StadiumCapacityUpgradeDate = GetStadiumCapacityUpgradeDate(capacity);
      club.StadiumCapacityUpgradeCapacity = capacity;
    }

    public static bool RemoveFinishedStadiumCapacityUpgradeForAll()
    {
      List<GameClub> changed = new List<GameClub>();
      foreach (GameClub club in GameDatabaseService.GetClubList(true))
      {
        if (GameDatabaseService.Constants.CurrentDate == club.StadiumCapacityUpgradeDate)
        {
          // The stored value is an increment, not a new total, so it is added and then reset to 0.
          club.StadiumCapacity += club.StadiumCapacityUpgradeCapacity;
          club.StadiumCapacityUpgradeCapacity = 0;
          club.StadiumCapacityUpgradeDate = null;
          changed.Add(club);
        }
      }
      return changed.Any(x=>x.IsUserClub);
    }

    #endregion
    public static string GetFacilityName(EGameFacility facility)
    {
      // The language key combines the enum name, for example "facility-Scouting".
      return GameLanguageService.Get($"facility-{facility}");
    }
    public static string GetFacilityBenefits(EGameFacility facility)
    {
      return GameLanguageService.Get($"facility-{facility}-benefits");
    }
    public static string GetFacilityUpgradeBenefits(GameClub club, EGameFacility facility, int level)
    {
      // The localized text is a format string whose {0} is replaced by the parameter chosen below.
      var benefits = GameLanguageService.Get($"facility-{facility}-upgrade-benefits");
      var param = "";
      switch (facility)
      {
        case EGameFacility.Scouting:
        case EGameFacility.Academy:
        case EGameFacility.Medical:
          // The parameter is the level times the facility's percent: Scouting at level 3 gives 3 ×
          // 15 = 45.
          param = $"{level * GetFacilityPercents(facility)}";
          break;
        case EGameFacility.Fitness:
          param = $"{level}";
          break;
        case EGameFacility.Marketing:
          // Marketing at level 2 shows 4.
          param = $"{2 + level}";
          break;
        case EGameFacility.Commercial:
          // Commercial shows the monthly income at the given level, formatted as money.
          param = GetFacilityMonthlyIncome(club, facility, level).ToMoneyString();
          break;
      }
      // Facilities not matched above leave the parameter empty.
      return string.Format(benefits, param);
    }
    public static Uri GetFacilityIconUri(EGameFacility facility)
    {
      // The URI is relative. The {0} is replaced by the icon name for each facility type.
      string fileFormat = "/Resources/Graphics/Icons/Black/{0}_128x128.png";
      switch (facility)
      {
        case EGameFacility.Commercial:
          return new Uri(string.Format(fileFormat, "Commercial"), UriKind.RelativeOrAbsolute);
        case EGameFacility.Scouting:
          return new Uri(string.Format(fileFormat, "Magnifier"), UriKind.RelativeOrAbsolute);
        case EGameFacility.Academy:
          return new Uri(string.Format(fileFormat, "Teaching"), UriKind.RelativeOrAbsolute);
        case EGameFacility.Fitness:
          return new Uri(string.Format(fileFormat, "Fitness"), UriKind.RelativeOrAbsolute);
        case EGameFacility.Medical:
          return new Uri(string.Format(fileFormat, "MedicalKit"), UriKind.RelativeOrAbsolute);
        case EGameFacility.Marketing:
          return new Uri(string.Format(fileFormat, "Marketing"), UriKind.RelativeOrAbsolute);
        default: throw new NotSupportedException($"Facility value [{facility}] is not supported!");
      }
    }
    public static int GetFacilityLevel(GameClub club, EGameFacility facility)
    {
      // Returns 0 when the club has no facility of that type. If several slots hold that type, the
      // first one found decides the level.
      return club.Facilities.FirstOrDefault(x=>x.Type == facility)?.Level ?? 0;
    }
    public static int GetFacilityMaxLevel(EGameFacility facility)
    {
      switch (facility)
      {
        case EGameFacility.Fitness:
        case EGameFacility.Medical:
        case EGameFacility.Commercial:
        case EGameFacility.Scouting:
        case EGameFacility.Academy:
        case EGameFacility.Marketing:
          return 5;
        default: throw new NotSupportedException($"Facility value [{facility}] is not supported!");
      }
    }
    /// <summary>
    /// Only Scouting, Academy and Medical have a percent; the other facilities throw.
    /// </summary>
    public static int GetFacilityPercents(EGameFacility facility)
    {
      switch (facility)
      {
        case EGameFacility.Scouting:
          return 15;
        case EGameFacility.Academy:
          return 10;
        case EGameFacility.Medical:
          return 15;
        default: throw new NotSupportedException($"Facility value [{facility}] is not supported!");
      }
    }
    /// <summary>
    /// Income is wages / (6 − level) for Commercial: wages of 60,000 give 12,000 at level 1 and
    /// 60,000 at level 5. Level must stay below 6, since level 6 makes the divisor zero.
    /// </summary>
    public static int GetFacilityMonthlyIncome(GameClub club, EGameFacility facility, int level)
    {
      int wages = club.OptimalMonthWages;
      // Commercial's maximum level is used even when another facility is passed. Those facilities
      // return 0 anyway.
      int maxLevel = GetFacilityMaxLevel(EGameFacility.Commercial);
      if (facility == EGameFacility.Commercial)
      {
        return wages / (maxLevel + 1 - level);
      }
      return 0;
    }
    public static int GetFacilityUpgradeDurationInDays(EGameFacility facility, int level)
    {
      switch (facility)
      {
        case EGameFacility.Commercial:
          return 30 * level;
        case EGameFacility.Scouting:
          return 180 * level;
        case EGameFacility.Academy:
          return 180 * level;
        case EGameFacility.Fitness:
          return 30 * level;
        case EGameFacility.Medical:
          return 30 * level;
        case EGameFacility.Marketing:
          return 180 * level;
        default: throw new NotSupportedException($"Facility value [{facility}] is not supported!");
      }
    }
    public static DateTime GetFacilityUpgradeDate(EGameFacility facility, int level)
    {
      int days = GetFacilityUpgradeDurationInDays(facility, level);
      // A level of 0 or less gives no duration, so the date falls back to the next day.
      if (days <= 0)
      {
        return GameDatabaseService.Constants.CurrentDate.AddDays(1);
      }
      return GameDatabaseService.Constants.CurrentDate.AddDays(days);
    }
    public static int GetFacilityUpgradePrice(GameClub club, EGameFacility facility, int level)
    {
      int wages = club.OptimalMonthWages;
      switch (facility)
      {
        case EGameFacility.Commercial:
          return wages * level;
        case EGameFacility.Scouting:
          return wages * 2 * level;
        case EGameFacility.Academy:
          return wages * 2 * level;
        case EGameFacility.Fitness:
          // Wages are halved before multiplying: wages of 50,001 give 25,000 per level.
          return (wages / 2) * level;
        case EGameFacility.Medical:
          return (wages / 2) * level;
        case EGameFacility.Marketing:
          return wages * level;
        default: throw new NotSupportedException($"Facility value [{facility}] is not supported!");
      }
    }
    public static void ScheduleFacilityUpgrade(GameClub club, EGameFacility facility, int slot, int level)
    {
      int price = GetFacilityUpgradePrice(club, facility, level);
      DateTime date = GetFacilityUpgradeDate(facility, level);

      // Slot identifies the position. Whatever facility stands there is removed at once, so the
      // slot stays empty, and its level counts as absent, until the upgrade finishes.
      var existingFacility = club.Facilities.FirstOrDefault(x => x.Slot == slot);
      if (existingFacility != null) club.Facilities.Remove(existingFacility);
      var upgrade = new GameFacilityUpgrade() { Date = date, Type = facility, Level = level, Slot = slot };
      // The queued upgrade becomes a facility in RemoveFinishedUserClubFacilityUpgradeForAll when
      // its date arrives.
      club.FacilitiesUpgrade.Add(upgrade);
      if (club.IsUserClub)
      {
        GameFinancesService.AddIntoFinancesDiary(EGameFinancesDiary.Upgrades, -1 * price, null);
      }
    }


    /// <summary>
    /// Processes each club returned by GetClubList(true), not only the user's club.
    /// </summary>
    public static bool RemoveFinishedUserClubFacilityUpgradeForAll()
    {
      List<GameClub> changed = new List<GameClub>();
      foreach (GameClub club in GameDatabaseService.GetClubList(true))
      {
        // ToList takes a snapshot, so upgrades can be removed from FacilitiesUpgrade while the
        // loop runs.
        var upgrades = club.FacilitiesUpgrade.Where(x => x.Date == GameDatabaseService.Constants.CurrentDate).ToList();
        foreach (GameFacilityUpgrade upgrade in upgrades)
        {
          // A new facility is added rather than an old one updated, because the old one in that
          // slot was removed when the upgrade was scheduled.
          club.Facilities.Add(new GameFacility() { Type = upgrade.Type, Slot = upgrade.Slot, Level = upgrade.Level });
          club.FacilitiesUpgrade.Remove(upgrade);
        }
        if (upgrades.Any()) changed.Add(club);
      }
      return changed.Any(x => x.IsUserClub);
    }

    /// <summary>
    /// Does nothing when the slot is empty. Queued upgrades for the slot are left in place and will
    /// still be added when they finish.
    /// </summary>
    public static void RemoveFacility(GameClub club, int slot)
    {
      var existingFacility = club.Facilities.FirstOrDefault(x => x.Slot == slot);
      if (existingFacility != null) club.Facilities.Remove(existingFacility);
    }
  }
}
