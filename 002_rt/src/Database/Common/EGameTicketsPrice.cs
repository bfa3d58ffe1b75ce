/*
 * Five ticket price levels, ordered from cheapest to most expensive.
 */
namespace ELBELIA.RT.Database.Common
{
    public enum EGameTicketsPrice
    {
        VeryLow,
        Low,
        Normal,
        High,
        VeryHigh,
    }
}
