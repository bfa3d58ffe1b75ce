/*
 * Holds a league's names, schedule and playoff formats, quality bounds, key dates, wage rules and
 * champions league entry. The nation is kept as an id string and resolved through
 * GameDatabaseService on each read. The IsNHL, IsAHL and IsUserLeague flags are asked of
 * GameLeagueService each time instead of being stored.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Graphics;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Entities
{
    [Serializable]
    public class GameLeague
    {
        #region Static

        private string _nationId;
        public string Key { get; set; }
        public byte[] Image => GameGraphicsService.LoadLeagueImage(this);

        public EGameLeague Type { get; set; }
        public EGameLeagueSchedule Schedule { get; set; }
        public EGameLeaguePlayoff Playoff { get; set; }
        public GameNation Nation
        {
            get { return GameDatabaseService.GetNation(_nationId); }
            // Assigning null throws, since the setter reads value.Id.
            set { _nationId = value.Id; }
        }

        public string NameSVK { get; set; }
        public string NameCZE { get; set; }
        public string NameUSA { get; set; }
        public string CurrentName
        {
            get
            {
                // Each language returns its stored name unchanged, so a missing name gives null;
                // only an unmatched language gives Unknown.
                switch (GameSettingsService.Language)
                {
                    case Language.EGameLanguage.SVK: return NameSVK;
                    case Language.EGameLanguage.CZE: return NameCZE;
                    case Language.EGameLanguage.USA: return NameUSA;
                    default: return "Unknown";
                }
            }
        }
        public int MinQuality { get; set; }
        public int MaxQuality { get; set; }
        /// <summary>
        /// An integer average that drops the fraction: MinQuality 60 and MaxQuality 75 sum to 135
        /// and give 67.
        /// </summary>
        public int Quality => (MinQuality + MaxQuality) / 2;
        public DateTime MainStageStart { get; set; }
        public DateTime MainStageEnd { get; set; }
        public DateTime TransferDeadline { get; set; }
        public int[] Wages { get; set; }
        public int WageRookie { get; set; }
        public int WageCap { get; set; }
        public int ForeignersLimit { get; set; }

        public EGameTournamentPool ChampionsLeaguePool { get; set; }
        public int ChampionsLeaguePlaces { get; set; }
        #endregion
        #region Dynamic

        public bool IsNHL => GameLeagueService.IsNHL(this);
        public bool IsAHL => GameLeagueService.IsAHL(this);
        public bool IsUserLeague => GameLeagueService.IsUserLeague(this);
        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());


        #endregion


        public override string ToString()
        {
            // Returns CurrentName, so it can be null when the name for the active language is
            // missing.
            return CurrentName;
        }

    }

}
