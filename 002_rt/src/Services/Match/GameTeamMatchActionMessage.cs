/*
 * Pairs a message text with the nation or club it concerns; each constructor sets at most one of
 * the two, and the text-only constructor sets neither.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Services.Match
{
    public class GameTeamMatchActionMessage
    {
        public GameNation Nation { get; set; }

        public GameClub Club { get; set; }

        public string Text { get; set; }

        public GameTeamMatchActionMessage(string text)
        {
            Text = text;
        }

        public GameTeamMatchActionMessage(GameNation nation, string text)
        {
            Nation = nation;
            Text = text;
        }

        public GameTeamMatchActionMessage(GameClub club, string text)
        {
            Club = club;
            Text = text;
        }
    }
}
