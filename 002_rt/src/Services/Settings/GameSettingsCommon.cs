/*
 * Enumerates options for currency, match message speed and match type, each starting with a NotSet
 * zero value.
 */
namespace ELBELIA.RT.Services.Settings
{
    public enum EGameCurrencySettings
    {
        NotSet,
        EUR,
        CZK,
        USD
    }
    public enum EGameMatchMessagesSpeedSettings
    {
        NotSet,
        VerySlow,
        Slow,
        Normal,
        Fast,
        VeryFast
    }
    public enum EGameMatchTypeSettings
    {
        NotSet,
        Instant,
        Periods,
        Short,
        Detailed
    }
}
