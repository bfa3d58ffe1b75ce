/*
 * Wraps a single club, stored by id and looked up through GameDatabaseService, and prints as that
 * club's current name.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserClubOffer
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    private string? _clubId;
    public GameClub Club { get => GameDatabaseService.GetClub(_clubId!); set => _clubId = value.Id!; }
    #endregion
    #region Methods
    public override string ToString()
    {
        return Club.CurrentName!;
    }
    #endregion
}
