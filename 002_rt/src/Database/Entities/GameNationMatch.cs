/*
 * Represents a scheduled match between two nations in a tournament, with season, date and match
 * type. The nations are kept as ids resolved through GameDatabaseService, and the match counts as
 * played once a result is attached.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameNationMatch
{
    #region Properties

    // Base
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public int SeasonYear { get; set; }
    public DateTime Date { get; set; }
    public EGameNationTournament Tournament { get; set; }
    public EGameNationMatch Type { get; set; }
    // Home
    private string? _homeNation;
    public GameNation HomeNation { get => GameDatabaseService.GetNation(_homeNation!); set => _homeNation = value.Id!; }
    // Away
    private string? _awayNation;
    public GameNation AwayNation { get => GameDatabaseService.GetNation(_awayNation!); set => _awayNation = value.Id!; }
    // Result
    public GameMatchResult? Result { get; set; }
    /// <summary>
    /// Derived only from Result, so assigning or clearing Result is what marks the match played or
    /// unplayed.
    /// </summary>
    public bool WasPlayed { get => Result is not null; }

    /// <summary>
    /// Leaves both nation ids unset. The other constructor assigns every value through the property
    /// setters, which store only each nation's Id.
    /// </summary>
    public GameNationMatch()
    {

    }
    public GameNationMatch(EGameNationTournament tournament, EGameNationMatch type, GameNation homeNation, GameNation awayNation, int seasonYear, DateTime date)
    {
        Tournament = tournament;
        Type = type;
        HomeNation = homeNation;
        AwayNation = awayNation;
        SeasonYear = seasonYear;
        Date = date;
    }
    #endregion
    #region Methods
    public override string ToString()
    {
        return $"{HomeNation?.CurrentName} vs {AwayNation?.CurrentName}";
    }
    #endregion
}
