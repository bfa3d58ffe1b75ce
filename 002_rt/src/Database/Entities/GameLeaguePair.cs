/*
 * Relates a major league to a minor league with a relegation setting and an optional playout start
 * date. Both leagues are stored as ids and fetched from GameDatabaseService whenever they are
 * read, so the pair itself keeps no league objects.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameLeaguePair
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    private string? _majorLeagueId;
    public GameLeague MajorLeague { get => GameDatabaseService.GetLeague(_majorLeagueId!); set => _majorLeagueId = value.Id!; }
    private string? _minorLeagueId;
    public GameLeague MinorLeague { get => GameDatabaseService.GetLeague(_minorLeagueId!); set => _minorLeagueId = value.Id!; }
    public EGameLeagueRelegation Relegation { get; set; }
    public DateTime? PlayoutStart { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        return MajorLeague.CurrentName + " -> " + MinorLeague.CurrentName;
    }
    #endregion
}
