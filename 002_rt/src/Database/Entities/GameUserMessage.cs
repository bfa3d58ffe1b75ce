/*
 * A dated message with a type, an optional header key and optional string parameters.
 */
namespace ELBELIA.RT.Database.Entities;

[Serializable]
public class GameUserMessage
{
    #region Properties
    public string Id { get; set; } = $"{Guid.NewGuid()}";
    public EGameUserMessageType Type { get; set; }
    public string[]? Parameters { get; set; }
    public string? HeaderKey { get; set; }
    public DateTime Date { get; set; }
    #endregion
    #region Methods
    public override string ToString()
    {
        // The parentheses are added only when parameters exist. For example, parameters a and b
        // give "Type (a, b)", while null or empty parameters give just the type.
        return $"{Type}" + (Parameters is not null && Parameters.Length > 0 ? " (" + string.Join(", ", Parameters) + ")" : "");
    }
    #endregion
}
