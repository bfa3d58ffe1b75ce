/*
 * Answers calendar questions about the game's current date, taken from
 * GameDatabaseService.Constants. Seasons run from July 1 to June 30.
 */
using ELBELIA.RT.Database;

namespace ELBELIA.RT.Services
{
    public static class GameConstantsService
    {
        #region Date Time
        public static int GetCurrentSeasonYear()
        {
            // Dates from January to June belong to the season that began the year before. For
            // example, March 2024 gives 2023.
            if (GameDatabaseService.Constants.CurrentDate.Month < 7)
                return GameDatabaseService.Constants.CurrentDate.Year - 1;
            else return GameDatabaseService.Constants.CurrentDate.Year;
        }

        public static bool IsSeasonFirstDay()
        {
            if (GameDatabaseService.Constants.CurrentDate.Month == 7)
                return GameDatabaseService.Constants.CurrentDate.Day == 1;
            return false;
        }

        public static bool IsSeasonLastDay()
        {
            if (GameDatabaseService.Constants.CurrentDate.Month == 6)
                return GameDatabaseService.Constants.CurrentDate.Day == 30;
            return false;
        }

        public static bool IsMonthFirstDay()
        {
            return GameDatabaseService.Constants.CurrentDate.Day == 1;
        }

        public static bool IsDraftDay()
        {
            if (GameDatabaseService.Constants.CurrentDate.Month == 6)
                return GameDatabaseService.Constants.CurrentDate.Day == 11;
            return false;
        }

        /// <summary>
        /// Both bounds are inclusive, and the range does not wrap past December. For example, (11,
        /// 2) is always false.
        /// </summary>
        public static bool IsCurrentMonthBetween(int startMonth, int endMonth)
        {
            if (GameDatabaseService.Constants.CurrentDate.Month >= startMonth)
                return GameDatabaseService.Constants.CurrentDate.Month <= endMonth;
            return false;
        }
        #endregion
    }
}
