/*
 * Holds the state of a negotiation between a club and a player: expiry, club and player patience,
 * offer amounts, and contract years and wage. Club and player are stored as ids and resolved
 * through GameDatabaseService.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserPlayerBuyNegotiation
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public DateTime ExpirationDate { get; set; }
    public int ClubPatience { get; set; }
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    public int Offer { get; set; }
    public int CurrentOffer { get; set; }
    public int PlayerPatience { get; set; }
    private string? _playerId;
    public GamePlayer Player { get => GameDatabaseService.GetPlayer(_playerId!); set => _playerId = value.Id!; }
    public int Years { get; set; }
    public int Wage { get; set; }
    public int CurrentWage { get; set; }
    public bool IsRookieContract { get; set; }
    /// <summary>
    /// For a one-year or rookie contract this is simply CurrentWage. Otherwise (Years - 1) * 10 is
    /// passed as the percent to PercentsToValue with CurrentWage and the result is subtracted. For
    /// example, Years 3 passes 20.
    /// </summary>
    public int CurrentWageWithYearsBonus { get => this.Years == 1 || this.IsRookieContract ? this.CurrentWage : this.CurrentWage - ((this.Years - 1) * 10).PercentsToValue(this.CurrentWage); }
    #endregion
}
