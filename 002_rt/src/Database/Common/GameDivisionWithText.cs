/*
 * Gives a league division its display text, looked up through GameLanguageService each time Text
 * is read.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameDivisionWithText
    {
        public GameLeague League { get; set; }
        public EGameClubDivision Division { get; set; }
        public string Text
        {
            // All maps to the shared key all without reading League; other divisions need a
            // non-null League because the key embeds League.Key and the division's enum name.
            get => Division == EGameClubDivision.All ? GameLanguageService.Get("all") : GameLanguageService.Get($"division-{League.Key}-{Division}");
        }

        public GameDivisionWithText(GameLeague league, EGameClubDivision division)
        {
            League = league;
            Division = division;
        }
    }

}
