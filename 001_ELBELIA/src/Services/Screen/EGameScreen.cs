/*
 * Numbers every screen the game can show: the start-menu group, the club management screens, and
 * then the match and overflow screens.
 */
namespace ELBELIA.Services.Screen
{
    public enum EGameScreen
    {
        /// <summary>
        /// Error is zero, so a default or unset value lands on it.
        /// </summary>
        Error = 0,

        Main = 1,
        MainNewGame = 2,
        MainSaveLoad = 3,
        MainOptions = 4,
        MainSelectClub = 5,
        MainSelectUser = 6,
        MainLoading = 7,

        ChangeClub = 8,
        Messages = 9,
        Team = 10,
        Tactics = 11,
        Transfers = 12,
        Statistics = 13,
        League = 14,
        ClubTournament = 15,
        NationTournament = 16,
        Finances = 17,
        Facilities = 18,
        Player = 19,

        Match = 20,

        Overflow = 21,
    }
}
