/*
 * Links two clubs as a major and minor pair with an affiliation type. It stores only the clubs'
 * ids and resolves MajorClub and MinorClub through GameDatabaseService each time they are read.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameClubPair
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    /// <summary>
    /// Only the club's Id is kept, so reads return whatever object the service holds for that id.
    /// </summary>
    private string? _majorClubId;
    public GameClub MajorClub { get => GameDatabaseService.GetClub(_majorClubId!); set => _majorClubId = value.Id!; }
    private string? _minorClubId;
    public GameClub MinorClub { get => GameDatabaseService.GetClub(_minorClubId!); set => _minorClubId = value.Id!; }
    public EGameClubAffiliation Affiliation { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        return MajorClub.CurrentName + " -> " + MinorClub.CurrentName;
    }
    #endregion
}
