/*
 * Holds one scheduled club match between two clubs, belonging either to a league or to a club
 * tournament. The league and both clubs are stored as id strings and looked up through
 * GameDatabaseService whenever read. Progress tracks a match being played and Result holds the
 * outcome; WasPlayed depends only on Result.
 */
using System;
using ELBELIA.RT.Database.Common;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameClubMatch
    {

        /// <summary>
        /// These stay null until the matching setter runs, as with the parameterless constructor.
        /// </summary>
        private string _leagueId;
        private string _homeClubId;
        private string _awayClubId;
        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        public int SeasonYear { get; set; }
        public DateTime Date { get; set; }
        public GameLeague League
        {
            get { return GameDatabaseService.GetLeague(_leagueId); }
            set { _leagueId = value.Id; }
        }
        public EGameClubTournament Tournament { get; set; }
        public EGameClubMatch Type { get; set; }
        public GameClub HomeClub
        {
            get { return GameDatabaseService.GetClub(_homeClubId); }
            // The club setters read value.Id, so passing a null club throws.
            set { _homeClubId = value.Id; }
        }
        public GameClub AwayClub
        {
            get { return GameDatabaseService.GetClub(_awayClubId); }
            set { _awayClubId = value.Id; }
        }
        public GameMatchProgress Progress { get; set; }
        public GameMatchResult Result { get; set; }
        public bool WasPlayed => Result != null;

        #endregion


        public GameClubMatch() { }
        /// <summary>
        /// The league-based constructors leave Tournament at its enum default, and the
        /// tournament-based ones leave the league id null; without seasonYear and date, SeasonYear
        /// stays 0 and Date stays at DateTime's default.
        /// </summary>
        public GameClubMatch(GameLeague league, EGameClubMatch type, GameClub homeClub, GameClub awayClub)
        {
            League = league;
            Type = type;
            HomeClub = homeClub;
            AwayClub = awayClub;
        }
        public GameClubMatch(GameLeague league, EGameClubMatch type, GameClub homeClub, GameClub awayClub, int seasonYear, DateTime date)
        {
            League = league;
            Type = type;
            HomeClub = homeClub;
            AwayClub = awayClub;
            SeasonYear = seasonYear;
            Date = date;
        }
        public GameClubMatch(EGameClubTournament tournament, EGameClubMatch type, GameClub homeClub, GameClub awayClub)
        {
            Tournament = tournament;
            Type = type;
            HomeClub = homeClub;
            AwayClub = awayClub;
        }
        public GameClubMatch(EGameClubTournament tournament, EGameClubMatch type, GameClub homeClub, GameClub awayClub, int seasonYear, DateTime date)
        {
            Tournament = tournament;
            Type = type;
            HomeClub = homeClub;
            AwayClub = awayClub;
            SeasonYear = seasonYear;
            Date = date;
        }

        public override string ToString()
        {
            // If a club lookup returns null, its name prints as empty, so the text can shrink to a
            // bare vs.
            return $"{HomeClub?.CurrentName} vs {AwayClub?.CurrentName}";
        }

    }

}
