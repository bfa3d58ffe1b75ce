/*
 * Pairs a club tournament with a view and turns them into display text through
 * GameLanguageService, looked up again each time Text is read.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameClubTournamentViewWithText
    {
        public EGameClubTournament Tournament { get; set; }
        public EGameClubTournamentView View { get; set; }
        public string Text
        {
            get
            {
                if (Tournament == EGameClubTournament.ChampionsLeague)
                {
                    // The enum name of View is spliced into the key, so a view member V yields the
                    // key tournament-champions_league-V.
                    return GameLanguageService.Get($"tournament-champions_league-{View}");
                }
                return "";
            }
        }

        public GameClubTournamentViewWithText(EGameClubTournament tournament, EGameClubTournamentView view)
        {
            Tournament = tournament;
            View = view;
        }
    }

}
