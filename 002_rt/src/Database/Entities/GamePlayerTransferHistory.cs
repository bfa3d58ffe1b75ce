/*
 * Stores a player history entry with a type, date, money and years. Player and club are kept as
 * ids and resolved through GameDatabaseService on read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GamePlayerTransferHistory
{
    #region Properties

    // Base
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public DateTime Date { get; set; }
    /// <summary>
    /// Set from the UTC clock when the object is constructed, independently of Date.
    /// </summary>
    public long Ticks { get; set; } = DateTime.UtcNow.Ticks;
    public EGamePlayerTransferHistory Type { get; set; }
    // Player
    private string? _playerId;
    public GamePlayer Player { get => GameDatabaseService.GetPlayer(_playerId!); set => _playerId = value.Id!; }
    // Club
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    public int Money { get; set; }
    public int Years { get; set; }
    #endregion
}
