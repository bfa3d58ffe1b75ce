/*
 * Builds the regular-stage standings table. The table model takes an already built statistics list
 * together with playoff, playout and relegation counts, and creates one row model per club. While
 * walking the list it keeps running counters for conferences A and B, so each row also knows its
 * place inside its own conference. Each row converts the regular-season counters into display
 * strings and colours itself green, red, yellow or default by comparing those positions with the
 * counts. It then overrides the colour for the user's club or any club paired with it. All of this
 * work happens once, in the constructors.
 */
using System;
using System.Collections.Generic;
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
    /// A row in the regular-stage table. Index is the overall zero-based place and IndexConference
    /// the zero-based place among clubs of the same conference (0 when none is set). The four
    /// counts give the size of the whole table and of its zones.
    /// </summary>
    public class LeagueScreen_TableControl_ItemControlModel : BaseModel
    {
        private Int32 _index;
        private Int32 _indexConference;
        private GameClubStatistics _statistics;
        private Int32 _clubsCount;
        private Int32 _playoffCount;
        private Int32 _playoutCount;
        private Int32 _relegationCount;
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

        public Int32 IndexConference {
            get { return this._indexConference; }
            set { this.SetField(ref this._indexConference, value, nameof(this.IndexConference)); }
        }

        public GameClubStatistics Statistics {
            get { return this._statistics; }
            set { this.SetField(ref this._statistics, value, nameof(this.Statistics)); }
        }

        public Int32 ClubsCount {
            get { return this._clubsCount; }
            set { this.SetField(ref this._clubsCount, value, nameof(this.ClubsCount)); }
        }

        public Int32 PlayoffCount {
            get { return this._playoffCount; }
            set { this.SetField(ref this._playoffCount, value, nameof(this.PlayoffCount)); }
        }

        public Int32 PlayoutCount {
            get { return this._playoutCount; }
            set { this.SetField(ref this._playoutCount, value, nameof(this.PlayoutCount)); }
        }

        public Int32 RelegationCount {
            get { return this._relegationCount; }
            set { this.SetField(ref this._relegationCount, value, nameof(this.RelegationCount)); }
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

        #region Constructors - LeagueScreen_TableControl_ItemControlModel
        /// <summary>
        /// All inputs are stored before InitializeModel runs, because the colour rules read every
        /// one of them.
        /// </summary>
        public LeagueScreen_TableControl_ItemControlModel(
            Int32 index,
            Int32 indexConference,
            GameClubStatistics statistics,
            Int32 clubsCount,
            Int32 playoffCount,
            Int32 playoutCount,
            Int32 relegationCount
        )
        {
            this.Index = index;
            this.IndexConference = indexConference;
            this.Statistics = statistics;
            this.ClubsCount = clubsCount;
            this.PlayoffCount = playoffCount;
            this.PlayoutCount = playoutCount;
            this.RelegationCount = relegationCount;

            this.InitializeModel();
        }
        #endregion //Constructors

        #region InitializeModel
        /// <summary>
        /// Metoda pro inicializaci dat v modelu.
        /// </summary>
        public void InitializeModel()
        {
            // Skips the body while initialization is locked, which makes a nested call a no-op.
            if (this.IsInitializationLocked)
                return;
            this.LockInitialization();

            this.Position = $"{this.Index + 1}.";
            // In debug mode the logo text carries the club name, current quality and in-league
            // quality as a percentage; otherwise it is empty.
            this.ClubControlModel = new LogoWithTextControlModel(this.Statistics.Club, GameSettingsService.Debug ? $"{this.Statistics.Club.CurrentName} | {this.Statistics.Club.CurrentQuality} ({this.Statistics.Club.InLeagueQuality}%)" : "");
            this.GP = $"{this.Statistics.GP}";
            this.W = $"{this.Statistics.W}";
            this.OTW = $"{this.Statistics.OTW}";
            this.OTL = $"{this.Statistics.OTL}";
            this.L = $"{this.Statistics.L}";
            // Goals are shown as "GF:GA".
            this.GFA = $"{this.Statistics.GF}:{this.Statistics.GA}";
            this.GPM = this.Statistics.GPM.ToFormatedNumber() ?? "";
            this.TP = $"{this.Statistics.TP}";

            // The && binds tighter than ||, so the test reads (Index < PlayoffCount and
            // IndexConference < PlayoffCount / 2) or (IndexConference > 0 and IndexConference <
            // PlayoffCount / 2). PlayoffCount / 2 is integer division, so 8 gives 4 and 7 gives 3.
            // With PlayoffCount 8, a club without a conference (IndexConference 0) is green for
            // Index 0 to 7. A conference club at Index 10 with IndexConference 2 is still green
            // through the second part.
            if (this.Index < this.PlayoffCount && this.IndexConference < this.PlayoffCount / 2 || this.IndexConference > 0 && this.IndexConference < this.PlayoffCount / 2)
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-green-background-dark");
            else if (this.Index >= this.ClubsCount - this.RelegationCount)
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
            else if (this.Index >= this.ClubsCount - this.RelegationCount - this.PlayoutCount)
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-yellow-background-light") : ColorTheme.GetBrush("brush-widget-item-yellow-background-dark");
            else
                this.BackgroundBrush = this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            // The user's own club overrides every zone colour.
            this.BackgroundBrush = this.Statistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : this.BackgroundBrush;

            // Looks up the club's major/minor pair. When a pair exists and either side belongs to
            // the user, this row also gets the user background even if this club is not the
            // user's; with no pair the colour stays as set above.
            GameClubPair clubPair = GameDatabaseService.GetClubPair(this.Statistics.Club);
            if (clubPair != null) {
                if (clubPair.MajorClub.IsUserClub || clubPair.MinorClub.IsUserClub)
                    this.BackgroundBrush = ColorTheme.GetBrush("brush-user-background");
            }

            this.UnlockInitialization();
        }
        #endregion //InitializeModel
    }

    /// <summary>
    /// Table model for the regular stage. StatisticsList is used in the order given, so the
    /// positions and row colours follow that order.
    /// </summary>
    public class LeagueScreen_TableControlModel : BaseModel
    {
        private List<GameClubStatistics> _statisticsList;
        private Int32 _playoffCount;
        private Int32 _playoutCount;
        private Int32 _relegationCount;
        private SmartCollection<LeagueScreen_TableControl_ItemControlModel> _itemControlModelCollection;

        public List<GameClubStatistics> StatisticsList {
            get { return this._statisticsList; }
            set { this.SetField(ref this._statisticsList, value, nameof(this.StatisticsList)); }
        }

        public Int32 PlayoffCount {
            get { return this._playoffCount; }
            set { this.SetField(ref this._playoffCount, value, nameof(this.PlayoffCount)); }
        }

        public Int32 PlayoutCount {
            get { return this._playoutCount; }
            set { this.SetField(ref this._playoutCount, value, nameof(this.PlayoutCount)); }
        }

        public Int32 RelegationCount {
            get { return this._relegationCount; }
            set { this.SetField(ref this._relegationCount, value, nameof(this.RelegationCount)); }
        }

        public SmartCollection<LeagueScreen_TableControl_ItemControlModel> ItemControlModelCollection {
            get { return this._itemControlModelCollection; }
            set { this.SetField(ref this._itemControlModelCollection, value, nameof(this.ItemControlModelCollection)); }
        }

        #region Constructors - LeagueScreen_TableControlModel
        /// <summary>
        /// The three counts are passed unchanged to every row.
        /// </summary>
        public LeagueScreen_TableControlModel(List<GameClubStatistics> statisticsList, Int32 playoffCount, Int32 playoutCount, Int32 relegationCount)
        {
            this.StatisticsList = statisticsList;
            this.PlayoffCount = playoffCount;
            this.PlayoutCount = playoutCount;
            this.RelegationCount = relegationCount;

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

            // Translated caption and short column headers for the view, gathered into one
            // anonymous object.
            this.Language = new {
                regularStage = GameLanguageService.Get("regular_stage"),
                gp = GameLanguageService.Get("stats-gp-short"),
                w = GameLanguageService.Get("stats-w-short"),
                otw = GameLanguageService.Get("stats-wo-short"),
                otl = GameLanguageService.Get("stats-lo-short"),
                l = GameLanguageService.Get("stats-l-short"),
                gfa = GameLanguageService.Get("stats-gfa-short"),
                gpm = GameLanguageService.Get("stats-gpm-short"),
                tp = GameLanguageService.Get("stats-tp-short"),
            };

            // Running counts of clubs already seen in conferences A and B. Each counter is read
            // before it is incremented, so it gives a zero-based place.
            Int32 conferenceIndexA = 0;
            Int32 conferenceIndexB = 0;
            List<LeagueScreen_TableControl_ItemControlModel> itemControlModelList = new List<LeagueScreen_TableControl_ItemControlModel>();
            for (Int32 i = 0; i < this.StatisticsList.Count; i++) {
                // Conferences A, B, A, NotSet give IndexConference 0, 0, 1, 0. Any conference
                // other than NotSet or A uses the B counter.
                Int32 iConference = this.StatisticsList[i].Conference == EGameClubConference.NotSet ? 0 : this.StatisticsList[i].Conference == EGameClubConference.A ? conferenceIndexA : conferenceIndexB;
                conferenceIndexA += this.StatisticsList[i].Conference == EGameClubConference.A ? 1 : 0;
                conferenceIndexB += this.StatisticsList[i].Conference == EGameClubConference.B ? 1 : 0;
                // Every row receives the full list length as ClubsCount, which is the base the
                // relegation and playout bands are measured from.
                itemControlModelList.Add(new LeagueScreen_TableControl_ItemControlModel(i, iConference, this.StatisticsList[i], this.StatisticsList.Count, this.PlayoffCount, this.PlayoutCount, this.RelegationCount));
            }

            // A fresh collection replaces the old one and is filled in one AddRange call.
            this.ItemControlModelCollection = new SmartCollection<LeagueScreen_TableControl_ItemControlModel>();
            this.ItemControlModelCollection.AddRange(itemControlModelList);

            this.UnlockInitialization();
        }
        #endregion //InitializeModel
    }
}
