/*
 * Builds the view model for a league's history panel, with one row for each season that has a
 * recorded winner, runner-up and third-placed club. InitializeModel fetches the season list and,
 * for each season, that league's club statistics. It keeps only seasons where all three placings
 * are found and wraps them in item models numbered in the order they are added. It also picks one
 * of two fixed panel layouts, depending on whether the league pair has a playout start. Finally it
 * sets a visibility flag from whether any rows were produced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class LeagueScreen_HistoryControlModel : BaseModel
    {
        private GameLeaguePair _leaguePair;
        private GameLeague _league;
        /// <summary>
        /// These three layout values are only ever set together in InitializeModel, and each takes
        /// one of two fixed values.
        /// </summary>
        private int _height;
        private int _contentHeight;
        private int _noHistoryControlTop;

        private SmartCollection<LeagueScreen_HistoryControl_ItemControlModel> _itemControlModelCollection;

        public GameLeaguePair LeaguePair
        {
            get { return this._leaguePair; }
            set { this.SetField(ref this._leaguePair, value, nameof(this.LeaguePair)); }
        }

        public GameLeague League
        {
            get { return this._league; }
            set { this.SetField(ref this._league, value, nameof(this.League)); }
        }

        public int Height
        {
            get { return this._height; }
            set { this.SetField(ref this._height, value, nameof(this.Height)); }
        }

        public int ContentHeight
        {
            get { return this._contentHeight; }
            set { this.SetField(ref this._contentHeight, value, nameof(this.ContentHeight)); }
        }

        public int NoHistoryControlTop
        {
            get { return this._noHistoryControlTop; }
            set { this.SetField(ref this._noHistoryControlTop, value, nameof(this.NoHistoryControlTop)); }
        }

        public SmartCollection<LeagueScreen_HistoryControl_ItemControlModel> ItemControlModelCollection
        {
            get { return this._itemControlModelCollection; }
            set { this.SetField(ref this._itemControlModelCollection, value, nameof(this.ItemControlModelCollection)); }
        }

        /// <summary>
        /// LeaguePair and League are assigned before InitializeModel because it reads both. A null
        /// LeaguePair is accepted and selects the taller layout.
        /// </summary>
        public LeagueScreen_HistoryControlModel(GameLeaguePair leaguePair, GameLeague league)
        {
            this.LeaguePair = leaguePair;
            this.League = league;
            this.InitializeModel();
        }

        public void InitializeModel()
        {
            // The lock makes a call that arrives while initialization is running return at once.
            // The lock is released at the end, so a later call rebuilds the rows.
            if (this.IsInitializationLocked)
            {
                return;
            }

            this.LockInitialization();

            this.Language = new
            {
                History = GameLanguageService.Get("history"),
                NoHistory = GameLanguageService.Get("no_history")
            };

            // With no pair or no playout start the panel gets 898/858/389, otherwise 448/408/164.
            // In both cases the content is 40 less than the height.
            this.Height = this.LeaguePair == null || this.LeaguePair.PlayoutStart == null ? 898 : 448;
            this.ContentHeight = this.LeaguePair == null || this.LeaguePair.PlayoutStart == null ? 858 : 408;
            this.NoHistoryControlTop = this.LeaguePair == null || this.LeaguePair.PlayoutStart == null ? 389 : 164;

            var seasons = GameDatabaseService.GetSeasonList();
            // The index advances only for rows that are added, so skipped seasons leave no gaps in
            // the numbering that the items use for alternating backgrounds.
            var index = 0;

            var controls = new List<LeagueScreen_HistoryControl_ItemControlModel>();

            foreach (var season in seasons)
            {
                var clubStatsList = GameDatabaseService.GetClubStatisticsList(this.League, season.Year);

                var winner = clubStatsList.FirstOrDefault(x => x.IsWinner);
                var runnerUp = clubStatsList.FirstOrDefault(x => x.IsRunnerUp);
                var third = clubStatsList.FirstOrDefault(x => x.IsThird);

                // A season missing any one of the three placings is dropped without notice.
                if (winner != null && runnerUp != null && third != null)
                {
                    controls.Add(new LeagueScreen_HistoryControl_ItemControlModel(index, season.Year, winner, runnerUp, third));
                    index++;
                }
            }

            // A fresh collection replaces any earlier one, and all rows are added in one AddRange
            // call after the loop.
            this.ItemControlModelCollection = new SmartCollection<LeagueScreen_HistoryControl_ItemControlModel>();
            this.ItemControlModelCollection.AddRange(controls);

            // This flag is derived from an empty collection, so it differs only when no season
            // qualified.
            this.AlternativeControlsVisibility = (this.ItemControlModelCollection.Count == 0).ToVisibility();

            this.UnlockInitialization();
        }
    }
}
