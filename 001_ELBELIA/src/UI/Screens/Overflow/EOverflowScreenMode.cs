/*
 * Sets the overflow screen to either a full flow or a match flow.
 */
namespace ELBELIA.UI
{
    public enum EOverflowScreenMode
    {
        FullFlow = 0,
        MatchFlow = 1,
    }
}
