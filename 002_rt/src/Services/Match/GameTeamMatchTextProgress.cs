/*
 * Holds a text line tied to a nation or a club, plus an Animation flag that defaults to false; the
 * parameterless constructor leaves every property null or false.
 */
using ELBELIA.RT.Database.Entities;

namespace ELBELIA.RT.Services.Match
{
    public class GameTeamMatchTextProgress
    {
        public GameNation Nation { get; set; }

        public GameClub Club { get; set; }

        public string Text { get; set; }

        public bool Animation { get; set; }

        public GameTeamMatchTextProgress()
        {
        }

        public GameTeamMatchTextProgress(GameNation nation, string text, bool animation = false)
        {
            Nation = nation;
            Text = text;
            Animation = animation;
        }

        public GameTeamMatchTextProgress(GameClub club, string text, bool animation = false)
        {
            Club = club;
            Text = text;
            Animation = animation;
        }
    }
}
