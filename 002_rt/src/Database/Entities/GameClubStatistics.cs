/*
 * Holds one club's season record in a league or tournament: regular-season and playoff result
 * counts, goals, points and knockout-round tallies. Totals such as games played and goal
 * difference are computed from the stored counts and never saved. League and Club are kept as ids
 * and looked up through GameDatabaseService on every read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameClubStatistics
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public int SeasonYear { get; set; }
    private string? _leagueId;
    public GameLeague League { get => GameDatabaseService.GetLeague(_leagueId!); set => _leagueId = value.Id!; }
    public EGameClubConference Conference { get; set; }
    public EGameClubDivision Division { get; set; }
    public EGameClubTournament Tournament { get; set; }
    public EGameTournamentGroup TournamentGroup { get; set; }
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    public bool IsWinner { get; set; }
    public bool IsRunnerUp { get; set; }
    public bool IsThird { get; set; }
    /// <summary>
    /// Games played is the sum of the four result counts. For example, W 10, OTW 2, OTL 3 and L 5
    /// give 20. It has no setter, so change the counts instead.
    /// </summary>
    public int GP { get => this.W + this.OTW + this.OTL + this.L; }
    public int W { get; set; }
    public int OTW { get; set; }
    public int OTL { get; set; }
    public int L { get; set; }
    public int GF { get; set; }
    public int GA { get; set; }
    /// <summary>
    /// Goal difference, for example GF 50 and GA 42 give 8.
    /// </summary>
    public int GPM { get => this.GF - this.GA; }
    public int TP { get; set; }
    public int P16 { get; set; }
    public int P16_W { get; set; }
    public int P16_L { get; set; }
    public int P8 { get; set; }
    public int P8_W { get; set; }
    public int P8_L { get; set; }
    public int P4 { get; set; }
    public int P4_W { get; set; }
    public int P4_L { get; set; }
    public int P2 { get; set; }
    public int P2_W { get; set; }
    public int P2_L { get; set; }
    public int PO { get; set; }
    /// <summary>
    /// Playoff games equal PO_TW plus PO_TL, which covers all four playoff result counts. For
    /// example, PO_W 3, PO_OTW 1, PO_OTL 1 and PO_L 2 give 4 + 3 = 7.
    /// </summary>
    public int PO_GP { get => this.PO_TW + this.PO_TL; }
    public int PO_W { get; set; }
    public int PO_OTW { get; set; }
    public int PO_TW { get => this.PO_W + this.PO_OTW; }
    public int PO_OTL { get; set; }
    public int PO_L { get; set; }
    public int PO_TL { get => this.PO_L + this.PO_OTL; }
    public int PO_GF { get; set; }
    public int PO_GA { get; set; }
    public int PO_GPM { get => this.PO_GF - this.PO_GA; }
    public int PO_TP { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        // Shows the league's name when League is not null and falls back to the Tournament enum
        // text otherwise.
        return $"{SeasonYear} / {(League is not null ? League.CurrentName : $"{Tournament}")} / {Club.CurrentName} ({Conference} / {Division})";
    }
    #endregion
}
