/*
 * Holds one history row: a season year plus the statistics of the clubs that finished first,
 * second and third. The constructor stores these inputs, then InitializeModel derives the display
 * values from them. Those values are the season text, a logo-with-text model per club, and a
 * background brush. The brush highlights the row when any of the three clubs is the user's club;
 * otherwise it alternates by the row's index.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class LeagueScreen_HistoryControl_ItemControlModel : BaseModel
    {
        /// <summary>
        /// The row's position among the displayed rows; only its parity is used, to choose between
        /// the light and dark backgrounds.
        /// </summary>
        private int _index;
        private int _seasonYear;
        private string _seasonText;
        private GameClubStatistics _firstStatistics;
        private GameClubStatistics _secondStatistics;
        private GameClubStatistics _thirdStatistics;
        private LogoWithTextControlModel _firstClubControlModel;
        private LogoWithTextControlModel _secondClubControlModel;
        private LogoWithTextControlModel _thirdClubControlModel;
        private SolidColorBrush _backgroundBrush;

        public int Index
        {
            get { return this._index; }
            set { this.SetField(ref this._index, value, nameof(this.Index)); }
        }

        public int SeasonYear
        {
            get { return this._seasonYear; }
            set { this.SetField(ref this._seasonYear, value, nameof(this.SeasonYear)); }
        }

        public string SeasonText
        {
            get { return this._seasonText; }
            set { this.SetField(ref this._seasonText, value, nameof(this.SeasonText)); }
        }

        public GameClubStatistics FirstStatistics
        {
            get { return this._firstStatistics; }
            set { this.SetField(ref this._firstStatistics, value, nameof(this.FirstStatistics)); }
        }

        public GameClubStatistics SecondStatistics
        {
            get { return this._secondStatistics; }
            set { this.SetField(ref this._secondStatistics, value, nameof(this.SecondStatistics)); }
        }

        public GameClubStatistics ThirdStatistics
        {
            get { return this._thirdStatistics; }
            set { this.SetField(ref this._thirdStatistics, value, nameof(this.ThirdStatistics)); }
        }

        public LogoWithTextControlModel FirstClubControlModel
        {
            get { return this._firstClubControlModel; }
            set { this.SetField(ref this._firstClubControlModel, value, nameof(this.FirstClubControlModel)); }
        }

        public LogoWithTextControlModel SecondClubControlModel
        {
            get { return this._secondClubControlModel; }
            set { this.SetField(ref this._secondClubControlModel, value, nameof(this.SecondClubControlModel)); }
        }

        public LogoWithTextControlModel ThirdClubControlModel
        {
            get { return this._thirdClubControlModel; }
            set { this.SetField(ref this._thirdClubControlModel, value, nameof(this.ThirdClubControlModel)); }
        }

        public SolidColorBrush BackgroundBrush
        {
            get { return this._backgroundBrush; }
            set { this.SetField(ref this._backgroundBrush, value, nameof(this.BackgroundBrush)); }
        }

        /// <summary>
        /// The inputs must be assigned before InitializeModel runs, because it reads SeasonYear,
        /// Index and all three statistics.
        /// </summary>
        public LeagueScreen_HistoryControl_ItemControlModel(int index, int seasonYear, GameClubStatistics firstStatistics, GameClubStatistics secondStatistics, GameClubStatistics thirdStatistics)
        {
            this.Index = index;
            this.SeasonYear = seasonYear;
            this.FirstStatistics = firstStatistics;
            this.SecondStatistics = secondStatistics;
            this.ThirdStatistics = thirdStatistics;

            this.InitializeModel();
        }

        public void InitializeModel()
        {
            // The lock makes a call that arrives while initialization is in progress return
            // without effect. After unlocking, a new call rebuilds all derived values.
            if (this.IsInitializationLocked)
            {
                return;
            }

            this.LockInitialization();

            // The season text comes from an extension method on the year, defined elsewhere in the
            // project.
            this.SeasonText = this.SeasonYear.ToSeasonString();
            // Each statistics object must be non-null, because its Club is read directly here. The
            // history panel guarantees this by skipping seasons where any placing is missing. Each
            // club model gets an empty text and two false flags.
            this.FirstClubControlModel = new LogoWithTextControlModel(this.FirstStatistics.Club, "", false, false);
            this.SecondClubControlModel = new LogoWithTextControlModel(this.SecondStatistics.Club, "", false, false);
            this.ThirdClubControlModel = new LogoWithTextControlModel(this.ThirdStatistics.Club, "", false, false);
            // The user-club check takes precedence over the alternation. For example, a row at
            // index 3 with no user club gets the dark brush, while the same row containing the
            // user's club gets the user brush.
            this.BackgroundBrush = this.BackgroundBrush =
                this.FirstClubControlModel.Club.IsUserClub ||
                this.SecondClubControlModel.Club.IsUserClub ||
                this.ThirdClubControlModel.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") :
                this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") :
                ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            this.UnlockInitialization();
        }
    }
}
