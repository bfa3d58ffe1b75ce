/*
 * Sets the player screen to show info or to run one of seven transfer, loan or release actions.
 */
namespace ELBELIA.UI
{
    public enum EPlayerScreenMode
    {
        Info = 0,
        SignPlayer = 1,
        BuyPlayer = 2,
        SellPlayer = 3,
        LoanInPlayer = 4,
        LoanOutPlayer = 5,
        RecallFromLoan = 6,
        ReleasePlayer = 7,
    }
}
