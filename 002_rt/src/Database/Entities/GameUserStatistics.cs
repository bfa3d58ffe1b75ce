/*
 * Ties the user's board happiness to a club statistics record. That record is stored as an id and
 * fetched through GameDatabaseService on read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserStatistics
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    private string? _clubStatisticsId;
    public GameClubStatistics? ClubStatistics { get => GameDatabaseService.GetClubStatistics(_clubStatisticsId!); set => _clubStatisticsId = value!.Id!; }
    public int BoardHappiness { get; set; }
    #endregion
    #region Methods
    public override string? ToString()
    {
        // Delegates to the club statistics record's own text.
        return ClubStatistics!.ToString() ?? "";
    }
    #endregion
}
