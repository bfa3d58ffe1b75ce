/*
 * Gives a league conference its display text, resolved through GameLanguageService on every read
 * of Text.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameConferenceWithText
    {
        public GameLeague League { get; set; }
        public EGameClubConference Conference { get; set; }
        public string Text
        {
            // The All case uses the shared key all and never touches League; any other conference
            // builds its key from League.Key and the enum name, so League must be set there.
            get => Conference == EGameClubConference.All ? GameLanguageService.Get("all") : GameLanguageService.Get($"conference-{League.Key}-{Conference}");
        }

        public GameConferenceWithText(GameLeague league, EGameClubConference conference)
        {
            League = league;
            Conference = conference;
        }
    }

}
