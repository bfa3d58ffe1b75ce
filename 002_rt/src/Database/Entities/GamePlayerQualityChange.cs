/*
 * Records one season's change in a player's quality as previous and current values. The player is
 * kept as an id and looked up through GameDatabaseService, and ToString prints, for example, "60
 * -> 64".
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GamePlayerQualityChange
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    private string? _playerId;
    public GamePlayer Player { get => GameDatabaseService.GetPlayer(_playerId!); set => _playerId = value.Id!; }
    public int SeasonYear { get; set; }
    public int PreviousQuality { get; set; }
    public int CurrentQuality { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        return $"{PreviousQuality} -> {CurrentQuality}";
    }
    #endregion
}
