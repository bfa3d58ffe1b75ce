/*
 * Lists what the facilities screen can do: show info, build or upgrade one of six facility slots
 * by position, raise two club levels, or set ticket prices.
 */
namespace ELBELIA.UI
{
    public enum EFacilitiesScreenMode
    {
        Info = 0,

        BuildFirstFacility = 1,
        BuildSecondFacility = 2,
        BuildThirdFacility = 3,
        BuildFourthFacility = 4,
        BuildFifthFacility = 5,
        BuildSixthFacility = 6,

        UpgradeFirstFacility = 7,
        UpgradeSecondFacility = 8,
        UpgradeThirdFacility = 9,
        UpgradeFourthFacility = 10,
        UpgradeFifthFacility = 11,
        UpgradeSixthFacility = 12,

        UpgradeBackgroundLevel = 13,
        UpgradeStadiumCapacityLevel = 14,

        SetTicketsPrice = 15,
    }
}
