/*
 * Holds the game calendar: the stored CurrentDate plus a one-time-fix switch, while the season
 * year and day checks are computed by GameConstantsService on each read rather than stored.
 */
using System;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameConstants
    {

        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        public DateTime CurrentDate { get; set; }
        public int CurrentSeasonYear => GameConstantsService.GetCurrentSeasonYear();
        public bool IsSeasonFirstDay => GameConstantsService.IsSeasonFirstDay();
        public bool IsSeasonLastDay => GameConstantsService.IsSeasonLastDay();
        public bool IsMonthFirstDay => GameConstantsService.IsMonthFirstDay();
        public bool IsDraftDay => GameConstantsService.IsDraftDay();
        /// <summary>
        /// New instances start with this switch on.
        /// </summary>
        public bool OneTimeFixesEnabled { get; set; } = true;

        #endregion


        public override string ToString()
        {
            // Formats CurrentDate through the shared ToDateString extension, falling back to an
            // empty string if that returns null.
            return CurrentDate.ToDateString() ?? "";
        }

    }

}
