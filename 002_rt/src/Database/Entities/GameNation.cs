/*
 * Holds a national team's names, colours, quality and world championship placement, plus its own
 * tactics. The continent is stored as its Id in _continent and fetched through GameDatabaseService
 * whenever Continent is read. IsUserNation and Image are likewise computed by services on each
 * read.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Graphics;
using ELBELIA.RT.Services;
using static RT.Shared.SharedExtensions;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameNation
    {
        #region Static

        private string _continent;
        public string Key { get; set; }
        public byte[] Image => GameGraphicsService.LoadNationImage(this);

        public EGameNation Type { get; set; }
        public GameContinent Continent
        {
            get { return GameDatabaseService.GetContinent(_continent); }
            // The setter reads value.Id, so a null continent throws.
            set { _continent = value.Id; }
        }

        public EGameNationTournament WorldChampionshipTournament { get; set; }
        public EGameTournamentGroup WorldChampionshipTournamentGroup { get; set; }

        public string NameSVK { get; set; }
        public string NameCZE { get; set; }
        public string NameUSA { get; set; }
        public string CurrentName
        {
            get
            {
                // Names come back exactly as stored, null included; a language outside the three
                // cases yields Unknown.
                switch (GameSettingsService.Language)
                {
                    case Language.EGameLanguage.SVK: return NameSVK;
                    case Language.EGameLanguage.CZE: return NameCZE;
                    case Language.EGameLanguage.USA: return NameUSA;
                    default: return "Unknown";
                }
            }
        }
        public string ThreeLetters { get; set; }
        public int Quality { get; set; }

        public string ForegroundColor { get; set; }
        /// <summary>
        /// Each read converts the colour string into a new brush via the shared extension.
        /// </summary>
        public System.Windows.Media.SolidColorBrush ForegroundColorBrush => ForegroundColor.ToSolidColorBrush();
        public string BackgroundColor { get; set; }
        public System.Windows.Media.SolidColorBrush BackgroundColorBrush => BackgroundColor.ToSolidColorBrush();


        #endregion
        #region Dynamic

        public bool IsUserNation => GameNationService.IsUserNation(this);

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        /// <summary>
        /// Tactics and TempTactics are separate objects created for each nation.
        /// </summary>
        public GameTactics Tactics { get; set; } = new GameTactics();
        public GameTactics TempTactics { get; set; } = new GameTactics();

        #endregion


        public override string ToString()
        {
            // Shows the current-language name, which may be null.
            return CurrentName;
        }

    }

}
