/*
 * Pairs a nation's statistics with a table position; Statistics may be null.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameNationStatisticsWithPosition
{
    #region Properties
    public int Position { get; set; }
    public GameNationStatistics? Statistics { get; set; }
    #endregion
}
