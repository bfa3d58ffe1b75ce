/*
 * Builds the playout standings table for a league pair. The table model reads the season's club
 * statistics for both leagues of the pair, keeps the clubs with a positive PO value, orders them
 * as playout statistics and wraps each one in a row model. Each row model turns the playout
 * counters (PO_GP, PO_W and so on) into display strings once, in its constructor, and picks a row
 * background from its position and whether the club is the user's. Rows are produced only when the
 * pair's relegation is P22_T; any other pair yields an empty collection, and
 * AlternativeControlsVisibility is then set from that emptiness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;

namespace ELBELIA.UI
{
    /// <summary>
    /// One row of the playout table. Its display strings are computed once from Statistics and
    /// Index, so setting either property later does not refresh them unless InitializeModel runs
    /// again.
    /// </summary>
    public class LeagueScreen_PlayoutTableControl_ItemControlModel : BaseModel
    {
        private Int32 _index;
        private GameClubStatistics _statistics;
        private string _position;
        private LogoWithTextControlModel _clubControlModel;
        private string _gp;
        private string _w;
        private string _otw;
        private string _otl;
        private string _l;
        private string _gfa;
        private string _gpm;
        private string _tp;
        private SolidColorBrush _backgroundBrush;

        public Int32 Index {
            get { return this._index; }
            set { this.SetField(ref this._index, value, nameof(this.Index)); }
        }

        public GameClubStatistics Statistics {
            get { return this._statistics; }
            set { this.SetField(ref this._statistics, value, nameof(this.Statistics)); }
        }

        public string Position {
            get { return this._position; }
            set { this.SetField(ref this._position, value, nameof(this.Position)); }
        }

        public LogoWithTextControlModel ClubControlModel {
            get { return this._clubControlModel; }
            set { this.SetField(ref this._clubControlModel, value, nameof(this.ClubControlModel)); }
        }

        public string GP {
            get { return this._gp; }
            set { this.SetField(ref this._gp, value, nameof(this.GP)); }
        }

        public string W {
            get { return this._w; }
            set { this.SetField(ref this._w, value, nameof(this.W)); }
        }

        public string OTW {
            get { return this._otw; }
            set { this.SetField(ref this._otw, value, nameof(this.OTW)); }
        }

        public string OTL {
            get { return this._otl; }
            set { this.SetField(ref this._otl, value, nameof(this.OTL)); }
        }

        public string L {
            get { return this._l; }
            set { this.SetField(ref this._l, value, nameof(this.L)); }
        }

        public string GFA {
            get { return this._gfa; }
            set { this.SetField(ref this._gfa, value, nameof(this.GFA)); }
        }

        public string GPM {
            get { return this._gpm; }
            set { this.SetField(ref this._gpm, value, nameof(this.GPM)); }
        }

        public string TP {
            get { return this._tp; }
            set { this.SetField(ref this._tp, value, nameof(this.TP)); }
        }

        public SolidColorBrush BackgroundBrush {
            get { return this._backgroundBrush; }
            set { this.SetField(ref this._backgroundBrush, value, nameof(this.BackgroundBrush)); }
        }

        public LeagueScreen_PlayoutTableControl_ItemControlModel(Int32 index, GameClubStatistics statistics)
        {
            this.Index = index;
            this.Statistics = statistics;

            this.InitializeModel();
        }

        /// <summary>
        /// Returns at once while initialization is locked, so a call made during a running
        /// initialization does nothing; the lock is released only at the end.
        /// </summary>
        public void InitializeModel()
        {
            if (this.IsInitializationLocked)
                return;
            this.LockInitialization();

            // Index is zero-based, so Index 0 is shown as "1.".
            this.Position = $"{this.Index + 1}.";
            // The logo control is created with an empty text argument. The conference and the
            // division are then appended, each with a leading space, and only when they are not
            // NotSet.
            this.ClubControlModel = new LogoWithTextControlModel(this.Statistics.Club, "");
            this.ClubControlModel.Text += this.Statistics.Conference != EGameClubConference.NotSet ? $" {this.Statistics.Conference}" : "";
            this.ClubControlModel.Text += this.Statistics.Division != EGameClubDivision.NotSet ? $" {this.Statistics.Division}" : "";
            this.GP = $"{this.Statistics.PO_GP}";
            this.W = $"{this.Statistics.PO_W}";
            this.OTW = $"{this.Statistics.PO_OTW}";
            this.OTL = $"{this.Statistics.PO_OTL}";
            this.L = $"{this.Statistics.PO_L}";
            // Goals for and against are joined as "GF:GA", so 12 and 9 give "12:9".
            this.GFA = $"{this.Statistics.PO_GF}:{this.Statistics.PO_GA}";
            // Falls back to an empty string when the formatter returns null.
            this.GPM = this.Statistics.PO_GPM.ToFormatedNumber() ?? "";
            this.TP = $"{this.Statistics.PO_TP}";

            // Index 0 and 1 get the default colours and every later row gets the red colours.
            // Within each group even indices take the light shade and odd ones the dark, so rows
            // alternate.
            if (this.Index < 2)
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            else
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
            
            // Applied last so the user's club shows the user background whatever its position.
            this.BackgroundBrush = this.Statistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : this.BackgroundBrush;

            this.UnlockInitialization();
        }
    }

    /// <summary>
    /// Holds the league pair and season the playout table is built for; ItemControlModelCollection
    /// is replaced as a whole on each initialization.
    /// </summary>
    public class LeagueScreen_PlayoutTableControlModel : BaseModel
    {
        private GameLeaguePair _leaguePair;
        private Int32 _seasonYear;
        private SmartCollection<LeagueScreen_PlayoutTableControl_ItemControlModel> _itemControlModelCollection;

        public GameLeaguePair LeaguePair {
            get { return this._leaguePair; }
            set { this.SetField(ref this._leaguePair, value, nameof(this.LeaguePair)); }
        }

        public Int32 SeasonYear {
            get { return this._seasonYear; }
            set { this.SetField(ref this._seasonYear, value, nameof(this.SeasonYear)); }
        }

        public SmartCollection<LeagueScreen_PlayoutTableControl_ItemControlModel> ItemControlModelCollection {
            get { return this._itemControlModelCollection; }
            set { this.SetField(ref this._itemControlModelCollection, value, nameof(this.ItemControlModelCollection)); }
        }

        #region Constructors - LeagueScreen_PlayoutTableControlModel
        /// <summary>
        /// Leaves the model hidden and uninitialized: LeaguePair, SeasonYear and
        /// ItemControlModelCollection keep their defaults, so the collection is null.
        /// </summary>
        public LeagueScreen_PlayoutTableControlModel()
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Both inputs must be set before InitializeModel, because it reads them to get the playout
        /// start and the statistics.
        /// </summary>
        public LeagueScreen_PlayoutTableControlModel(GameLeaguePair leaguePair, Int32 seasonYear)
        {
            this.LeaguePair = leaguePair;
            this.SeasonYear = seasonYear;

            this.InitializeModel();
        }
        #endregion //Constructors

        #region InitializeModel
        /// <summary>
        /// Metoda pro inicializaci dat v modelu.
        /// </summary>
        public void InitializeModel()
        {
            if (this.IsInitializationLocked)
                return;
            this.LockInitialization();

            // Fetched first because the no-playout caption below appends this date to its
            // translated label.
            DateTime playoutStart = GameLeagueService.GetPlayoutStart(this.LeaguePair);
            this.Language = new {
                playout = GameLanguageService.Get("playout"),
                gp = GameLanguageService.Get("stats-gp-short"),
                w = GameLanguageService.Get("stats-w-short"),
                otw = GameLanguageService.Get("stats-wo-short"),
                otl = GameLanguageService.Get("stats-lo-short"),
                l = GameLanguageService.Get("stats-l-short"),
                gfa = GameLanguageService.Get("stats-gfa-short"),
                gpm = GameLanguageService.Get("stats-gpm-short"),
                tp = GameLanguageService.Get("stats-tp-short"),
                noPlayoutWithDate = GameLanguageService.Get("no_playout-with_date") + " " + playoutStart.ToDateString()
            };

            // Stays empty unless the relegation is P22_T, which leaves the table without rows.
            List<GameClubStatistics> statisticsList = new List<GameClubStatistics>();
            if (this.LeaguePair.Relegation == EGameLeagueRelegation.P22_T) {
                // Statistics of both leagues in the pair are read for the same season, so the
                // table combines clubs from either league.
                List<GameClubStatistics> majorStatisticsList = GameDatabaseService.GetClubStatisticsList(this.LeaguePair.MajorLeague, this.SeasonYear);
                List<GameClubStatistics> minorStatisticsList = GameDatabaseService.GetClubStatisticsList(this.LeaguePair.MinorLeague, this.SeasonYear);

                // Only clubs with PO above zero take part. These filters are lazy and run when
                // AddRange enumerates them.
                IEnumerable<GameClubStatistics> majorLeaguePlayoutStatistics = majorStatisticsList.Where(x => x.PO > 0);
                IEnumerable<GameClubStatistics> minorLeaguePlayoutStatistics = minorStatisticsList.Where(x => x.PO > 0);

                if (majorStatisticsList != null)
                    statisticsList.AddRange(majorLeaguePlayoutStatistics);
                if (minorLeaguePlayoutStatistics != null)
                    statisticsList.AddRange(minorLeaguePlayoutStatistics);

                // Ordering is applied to the merged list, so positions run across both leagues
                // rather than within each league.
                statisticsList = GameClubStatisticsService.OrderStatistics(statisticsList, playout: true);
            }

            List<LeagueScreen_PlayoutTableControl_ItemControlModel> itemControlModelList = new List<LeagueScreen_PlayoutTableControl_ItemControlModel>();
            // The loop index becomes each row's Index, so positions and colours follow this final
            // order.
            for (Int32 i = 0; i < statisticsList.Count; i++)
                itemControlModelList.Add(new LeagueScreen_PlayoutTableControl_ItemControlModel(i, statisticsList[i]));

            // A new collection replaces any earlier one, and the rows are added in one AddRange
            // call.
            this.ItemControlModelCollection = new SmartCollection<LeagueScreen_PlayoutTableControl_ItemControlModel>();
            this.ItemControlModelCollection.AddRange(itemControlModelList);
            // Evaluated after the rows are added; zero rows, as for a non-P22_T pair, make the
            // flag true before it is converted to a Visibility.
            this.AlternativeControlsVisibility = (this.ItemControlModelCollection.Count == 0).ToVisibility();

            this.UnlockInitialization();
        }
        #endregion //InitializeModel
    }
}
