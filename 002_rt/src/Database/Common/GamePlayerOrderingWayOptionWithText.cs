/*
 * Turns a sort direction into a fixed arrow symbol for display, with no language lookup.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GamePlayerOrderingWayOptionWithText
    {
        public EGamePlayerOrderingWayOption OrderingOption { get; set; }
        public string Text
        {
            // Only DESC gives the down arrow; every other option value falls through to the up
            // arrow.
            get => OrderingOption == EGamePlayerOrderingWayOption.DESC ? "▼" : "▲";
        }

        public GamePlayerOrderingWayOptionWithText(EGamePlayerOrderingWayOption orderingOption)
        {
            OrderingOption = orderingOption;
        }
    }

}
