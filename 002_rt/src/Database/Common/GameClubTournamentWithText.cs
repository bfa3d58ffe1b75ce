/*
 * Wraps a club tournament so it can be shown as text: Text asks GameLanguageService for a fixed
 * key when the tournament is ChampionsLeague and returns an empty string for any other tournament.
 */
using System;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameClubTournamentWithText
    {
        public EGameClubTournament Tournament { get; set; }
        public string Text
        {
            get
            {
                if (Tournament == EGameClubTournament.ChampionsLeague)
                {
                    return GameLanguageService.Get($"tournament-champions_league");
                }
                return "";
            }
        }

        public GameClubTournamentWithText(EGameClubTournament tournament)
        {
            Tournament = tournament;
        }
    }

}
