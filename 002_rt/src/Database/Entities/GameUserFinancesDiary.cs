/*
 * A single typed money entry booked to a season year and month, with no references to other
 * entities.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserFinancesDiary
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public EGameFinancesDiary Type { get; set; }
    public int SeasonYear { get; set; }
    public int Month { get; set; }
    public int Money { get; set; }
    #endregion
}
