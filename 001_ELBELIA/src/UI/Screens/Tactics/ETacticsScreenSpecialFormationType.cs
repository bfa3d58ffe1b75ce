/*
 * Kinds of special formation on the tactics screen: power play or penalty kill.
 */
namespace ELBELIA.UI
{
    public enum ETacticsScreenSpecialFormationType
    {
        PowerPlay = 0,
        PenaltyKill = 1,
    }
}
