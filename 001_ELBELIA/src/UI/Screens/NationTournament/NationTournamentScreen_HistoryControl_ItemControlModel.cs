/*
 * View model for one row of a nation tournament history list, holding a season year and the
 * statistics of three placed nations plus the display values derived from them. The constructor
 * stores its inputs through the base class's SetField and then calls InitializeModel.
 * InitializeModel builds the season text, one logo-with-text model per nation, and a background
 * brush. It skips its work while the base class reports initialization as locked.
 */
using System;
using System.Windows.Media;
using ELBELIA.RT;
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using System.Windows;

namespace ELBELIA.UI
{
    public class NationTournamentScreen_HistoryControl_ItemControlModel : BaseModel
    {
        /// <summary>
        /// Row position in the list; only its parity is read, to pick the striped background.
        /// </summary>
        private int _index;
        public int Index
        {
            get { return _index; }
            set { SetField(ref _index, value); }
        }
        private int _seasonYear;
        public int SeasonYear
        {
            get { return _seasonYear; }
            set { SetField(ref _seasonYear, value); }
        }
        private string _seasonText;
        public string SeasonText
        {
            get { return _seasonText; }
            set { SetField(ref _seasonText, value); }
        }
        private GameNationStatistics _firstStatistics;
        public GameNationStatistics FirstStatistics
        {
            get { return _firstStatistics; }
            set { SetField(ref _firstStatistics, value); }
        }
        private GameNationStatistics _secondStatistics;
        public GameNationStatistics SecondStatistics
        {
            get { return _secondStatistics; }
            set { SetField(ref _secondStatistics, value); }
        }
        private GameNationStatistics _thirdStatistics;
        public GameNationStatistics ThirdStatistics
        {
            get { return _thirdStatistics; }
            set { SetField(ref _thirdStatistics, value); }
        }
        private LogoWithTextControlModel _firstNationControlModel;
        public LogoWithTextControlModel FirstNationControlModel
        {
            get { return _firstNationControlModel; }
            set { SetField(ref _firstNationControlModel, value); }
        }
        private LogoWithTextControlModel _secondNationControlModel;
        public LogoWithTextControlModel SecondNationControlModel
        {
            get { return _secondNationControlModel; }
            set { SetField(ref _secondNationControlModel, value); }
        }
        private LogoWithTextControlModel _thirdNationControlModel;
        public LogoWithTextControlModel ThirdNationControlModel
        {
            get { return _thirdNationControlModel; }
            set { SetField(ref _thirdNationControlModel, value); }
        }
        /// <summary>
        /// Assigned only by InitializeModel, from the three nations and Index.
        /// </summary>
        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }

        /// <summary>
        /// All five properties are set before InitializeModel because it reads them. Each
        /// statistics argument must be non-null, since InitializeModel dereferences its Nation.
        /// </summary>
        public NationTournamentScreen_HistoryControl_ItemControlModel(
            int index,
            int seasonYear,
            GameNationStatistics firstStatistics,
            GameNationStatistics secondStatistics,
            GameNationStatistics thirdStatistics)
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
            // Returns early between LockInitialization and UnlockInitialization, so a call made
            // while a build is in progress does nothing.
            if (this.IsInitializationLocked)
            {
                return;
            }

            this.LockInitialization();

            this.SeasonText = this.SeasonYear.ToSeasonString();
            // Each nation model is built from its placement's Nation, so the first, second and
            // third models follow the constructor's argument order.
            this.FirstNationControlModel = new LogoWithTextControlModel(this.FirstStatistics.Nation);
            this.SecondNationControlModel = new LogoWithTextControlModel(this.SecondStatistics.Nation);
            this.ThirdNationControlModel = new LogoWithTextControlModel(this.ThirdStatistics.Nation);
            // A user nation in any of the three places takes precedence over striping. Otherwise
            // an even Index gets the light brush and an odd one the dark. For example, Index 4
            // gives light and Index 5 gives dark. A negative odd Index such as -1 gives -1 % 2 ==
            // -1, so dark.
            this.BackgroundBrush =
                this.BackgroundBrush = this.FirstNationControlModel.Nation.IsUserNation || this.SecondNationControlModel.Nation.IsUserNation || this.ThirdNationControlModel.Nation.IsUserNation ? ColorTheme.GetBrush("brush-user-background") :
                this.Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") :
                ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            // Releases the guard taken at the start of the method, so InitializeModel can run
            // again on a later call.
            this.UnlockInitialization();
        }
    }
}
