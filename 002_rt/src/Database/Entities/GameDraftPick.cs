/*
 * Describes a draft pick by season, round and position. It records both the club the pick was
 * issued to and the club now holding it, each stored as an id and resolved through
 * GameDatabaseService.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameDraftPick
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public int SeasonYear { get; set; }
    public int Round { get; set; }
    public int Position { get; set; }
    private string? _originalClub;
    public GameClub OriginalClub { get => GameDatabaseService.GetClub(_originalClub!); set => _originalClub = value.Id!; }
    private string? _currentClub;
    public GameClub CurrentClub { get => GameDatabaseService.GetClub(_currentClub!); set => _currentClub = value.Id!; }
    #endregion
    #region Methods
    public override string ToString()
    {
        // Ids are compared rather than references. A pick held by another club also shows the
        // original club's name in parentheses.
        if (CurrentClub.Id == OriginalClub.Id)
        {
            return $"{CurrentClub.CurrentName} {SeasonYear.ToSeasonString()} ({Round}. round)";
        }
        return $"{CurrentClub.CurrentName} ({OriginalClub.CurrentName}) {SeasonYear.ToSeasonString()} ({Round}. round)";
    }
    #endregion
}
