using System.Linq;

namespace ELBELIA.Services.Screen
{
    public class GameScreenInstance
    {
        public EGameScreen Type { get; }
        public string[] Parameters { get; }

        // "[Team] [Search]": the screen and its parameters, which tell one screen's instances apart.
        public string Key => string.Join(" ", new[] { $"{Type}" }.Concat(Parameters).Select(x => $"[{x}]"));

        public GameScreenInstance(EGameScreen type, params string[] parameters)
        {
            Type = type;
            Parameters = parameters ?? new string[0];
        }

        public override string ToString() => Key;
    }
}
