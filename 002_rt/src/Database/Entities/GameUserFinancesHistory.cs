/*
 * A money amount recorded for a season year and month. ToString prints the year, month and amount
 * separated by slashes.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserFinancesHistory
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public int SeasonYear { get; set; }
    public int Month { get; set; }
    public int Money { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        return $"{SeasonYear} / {Month} / {Money}";
    }
    #endregion
}
