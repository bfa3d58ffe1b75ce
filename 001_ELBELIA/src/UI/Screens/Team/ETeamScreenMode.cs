/*
 * Views of the team screen: search, several kinds of roster, or the draft.
 */
namespace ELBELIA.UI
{
    public enum ETeamScreenMode
    {
        Search = 0,
        RosterUserClubActive = 1,
        RosterUserClubPasive = 2,
        RosterNation = 3,
        RosterClub = 4,
        Draft = 5,
    }
}
