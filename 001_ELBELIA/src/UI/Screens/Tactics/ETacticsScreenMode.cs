/*
 * Tactics screen modes: two info views for basic and special formations, then a tactics setting
 * and a time setting for each of four formations, in pairs.
 */
namespace ELBELIA.UI
{
    public enum ETacticsScreenMode
    {
        BasicFormationsInfo = 0,
        SpecialFormationsInfo = 1,

        SetFirstFormationTactics = 2,
        SetFirstFormationTime = 3,

        SetSecondFormationTactics = 4,
        SetSecondFormationTime = 5,

        SetThirdFormationTactics = 6,
        SetThirdFormationTime = 7,

        SetFourthFormationTactics = 8,
        SetFourthFormationTime = 9,
    }
}
