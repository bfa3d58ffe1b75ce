/*
 * Wraps a nation tournament and maps it to display text: each of the three world championship
 * values has its own language key, read through GameLanguageService whenever Text is read.
 */
using System;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Common
{

    [Serializable]
    public class GameNationTournamentWithText
    {
        public EGameNationTournament Tournament { get; set; }
        public string Text
        {
            get
            {
                if (Tournament == EGameNationTournament.WorldChampionship_Group_AB)
                {
                    return GameLanguageService.Get($"tournament-iihf_gab");
                }
                else if (Tournament == EGameNationTournament.WorldChampionship_Division_1A)
                {
                    return GameLanguageService.Get($"tournament-iihf_d1a");
                }
                else if (Tournament == EGameNationTournament.WorldChampionship_Division_1B)
                {
                    return GameLanguageService.Get($"tournament-iihf_d1b");
                }
                // Any other tournament value has no key here and is shown as an empty string.
                return "";
            }
        }

        public GameNationTournamentWithText(EGameNationTournament tournament)
        {
            Tournament = tournament;
        }
    }

}
