/*
 * Holds a club's fixed data, such as names, colours, stadium and league placement, plus per-game
 * state such as facilities and tactics. The related nation and league are kept only as id strings
 * and resolved through GameDatabaseService on each read, so no other entity object sits in this
 * one's fields. Image, quality and wage figures are not stored either; each read calls the
 * graphics, club or finance service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Graphics;
using ELBELIA.RT.Services;
using static RT.Shared.SharedExtensions;

namespace ELBELIA.RT.Database.Entities
{
    [Serializable]
    public class GameClub
    {
        #region Static

        /// <summary>
        /// Id of the club's nation, written by the Nation setter and read back through
        /// GameDatabaseService.GetNation.
        /// </summary>
        private string _nationId;
        private string _leagueId;
        public string Key { get; set; }
        public string WikiKey { get; set; }
        public byte[] Image => GameGraphicsService.LoadClubImage(this);

        public GameNation Nation
        {
            get { return GameDatabaseService.GetNation(_nationId); }
            // The setter reads value.Id, so assigning null throws a NullReferenceException; the
            // League setter below behaves the same.
            set { _nationId = value.Id; }
        }
        public GameLeague League
        {
            get { return GameDatabaseService.GetLeague(_leagueId); }
            set { _leagueId = value.Id; }
        }

        public int LeagueMinQuality { get; set; }
        public int LeagueMaxQuality { get; set; }
        public EGameClubConference Conference { get; set; }
        public EGameClubDivision Division { get; set; }

        public EGameClubTournament ChampionsLeagueTournament { get; set; }
        public EGameTournamentGroup ChampionsLeagueTournamentGroup { get; set; }

        public string NameSVK { get; set; }
        public string NameCZE { get; set; }
        public string NameUSA { get; set; }
        /// <summary>
        /// Picks the name for the language in GameSettingsService; a missing name in any of the
        /// three languages becomes an empty string, and any other language value yields Unknown, so
        /// the result is never null.
        /// </summary>
        public string CurrentName
        {
            get
            {
                switch (GameSettingsService.Language)
                {
                    case Language.EGameLanguage.SVK: return NameSVK ?? "";
                    case Language.EGameLanguage.CZE: return NameCZE ?? "";
                    case Language.EGameLanguage.USA: return NameUSA ?? "";
                    default: return "Unknown";
                }
            }
        }
        public string ThreeLetters { get; set; }

        public int InLeagueQuality { get; set; }
        public int CurrentQuality => GameClubService.GetClubCurrentQuality(this);

        public int StadiumCapacity { get; set; }
        public DateTime? StadiumCapacityUpgradeDate { get; set; }
        public int StadiumCapacityUpgradeCapacity { get; set; }
        public int BackgroundLevel { get; set; }
        public DateTime? BackgroundUpgradeDate { get; set; }

        public string ForegroundColor { get; set; }
        /// <summary>
        /// A new brush is produced from the colour string on every read.
        /// </summary>
        public SolidColorBrush ForegroundColorBrush => ForegroundColor.ToSolidColorBrush();
        public string BackgroundColor { get; set; }
        public SolidColorBrush BackgroundColorBrush => BackgroundColor.ToSolidColorBrush();

        public bool IsUserClub { get; set; }
        public int OptimalMonthWages => GameFinancesService.GetOptimalMonthClubWages(this);
        public int CurrentMonthWages => GameFinancesService.GetCurrentMonthClubWages(this);

        #endregion
        #region Dynamic

        /// <summary>
        /// Each new club gets its own GUID in text form as its Id.
        /// </summary>
        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        /// <summary>
        /// The facility lists and both tactics objects start as separate new objects for each club.
        /// </summary>
        public List<GameFacility> Facilities { get; set; } = new List<GameFacility>();
        public List<GameFacilityUpgrade> FacilitiesUpgrade { get; set; } = new List<GameFacilityUpgrade>();
        public GameTactics Tactics { get; set; } = new GameTactics();
        public GameTactics MatchTactics { get; set; } = new GameTactics();

        #endregion


        public override string ToString()
        {
            // Returns CurrentName, so the text follows the selected language.
            return CurrentName;
        }

    }

}
