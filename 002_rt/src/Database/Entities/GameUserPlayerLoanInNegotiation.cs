/*
 * Holds loan negotiation state with expiry, club patience and wage figures. Club and player are
 * stored only as ids and resolved through GameDatabaseService on every read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserPlayerLoanInNegotiation
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public DateTime ExpirationDate { get; set; }
    public int ClubPatience { get; set; }
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    private string? _playerId;
    public GamePlayer Player { get => GameDatabaseService.GetPlayer(_playerId!); set => _playerId = value.Id!; }
    public int Wage { get; set; }
    public int CurrentWage { get; set; }
    #endregion
}
