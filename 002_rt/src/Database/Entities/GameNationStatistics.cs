/*
 * Records a nation's season in one tournament: placement flags, group, result counts, goals,
 * points and appearances and results per knockout round. The nation is stored as an id resolved
 * through GameDatabaseService.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameNationStatistics
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public int SeasonYear { get; set; }
    private string? _nationId;
    public GameNation Nation { get => GameDatabaseService.GetNation(_nationId!); set => _nationId = value.Id!; }
    public EGameNationTournament Tournament { get; set; }
    public EGameTournamentGroup TournamentGroup { get; set; }
    public bool IsFirst { get; set; }
    public bool IsSecond { get; set; }
    public bool IsThird { get; set; }
    /// <summary>
    /// Unlike the club statistics, games played is stored here and not summed from W, OTW, OTL and
    /// L, so it must be updated alongside those counts.
    /// </summary>
    public int GP { get; set; }
    public int W { get; set; }
    public int OTW { get; set; }
    public int OTL { get; set; }
    public int L { get; set; }
    public int GF { get; set; }
    public int GA { get; set; }
    /// <summary>
    /// Goal difference, for example GF 12 and GA 9 give 3.
    /// </summary>
    public int GPM { get => GF - GA; }
    public int TP { get; set; }
    public int P8 { get; set; }
    public int P8_W { get; set; }
    public int P8_L { get; set; }
    public int P4 { get; set; }
    public int P4_W { get; set; }
    public int P4_L { get; set; }
    public int P2A { get; set; }
    public int P2A_W { get; set; }
    public int P2A_L { get; set; }
    public int P2B { get; set; }
    public int P2B_W { get; set; }
    public int P2B_L { get; set; }
    #endregion
}
