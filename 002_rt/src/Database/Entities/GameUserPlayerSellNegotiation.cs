/*
 * Holds sale negotiation state with expiry, club patience and offer amounts. Player and club are
 * kept only as ids and resolved through GameDatabaseService whenever read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserPlayerSellNegotiation
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public DateTime ExpirationDate { get; set; }
    private string? _playerId;
    public GamePlayer Player { get => GameDatabaseService.GetPlayer(_playerId!); set => _playerId = value.Id!; }
    public int ClubPatience { get; set; }
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    public int Offer { get; set; }
    public int CurrentOffer { get; set; }
    #endregion
}
