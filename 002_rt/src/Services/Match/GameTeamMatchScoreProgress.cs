/*
 * Records one score snapshot: a minute and both sides' scores, set together by the constructor.
 */
namespace ELBELIA.RT.Services.Match
{
    public class GameTeamMatchScoreProgress
    {
        public int Minute { get; set; }

        public int HomeScore { get; set; }

        public int AwayScore { get; set; }

        public GameTeamMatchScoreProgress(int minute, int homeScore, int awayScore)
        {
            Minute = minute;
            HomeScore = homeScore;
            AwayScore = awayScore;
        }
    }
}
