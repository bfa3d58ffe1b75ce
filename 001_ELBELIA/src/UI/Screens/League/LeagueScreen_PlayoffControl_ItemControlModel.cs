/*
 * Builds one bracket box from two clubs' statistics, turning the slot index given by the playoff
 * model into a stage label, a series score and a background. Slots 0, 1–2, 3–6 and 7–14 are read
 * as final, semi-final, quarter-final and round of 16. Each stage reads that stage's wins field.
 * Everything is computed once in InitializeModel from the constructor arguments.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Windows.Media;
using static ELBELIA.RT.Extensions;

namespace ELBELIA.UI
{
    public class LeagueScreen_PlayoffControl_ItemControlModel : BaseModel
    {
        public int Index { get => _index; set => SetField(ref _index, value); }

        public GameClubStatistics LeftStatistics { get => _leftStatistics; set => SetField(ref _leftStatistics, value); }

        public GameClubStatistics RightStatistics { get => _rightStatistics; set => SetField(ref _rightStatistics, value); }
        
        /// <summary>
        /// Both statistics must be non-null, since their clubs are read during initialization; the
        /// playoff model only creates items for complete pairs.
        /// </summary>
        public LeagueScreen_PlayoffControl_ItemControlModel(int index, GameClubStatistics leftStatistics, GameClubStatistics rightStatistics)
        {
            Index = index;
            LeftStatistics = leftStatistics;
            RightStatistics = rightStatistics;

            InitializeModel();
        }
        
        #region - BaseModel -

        public LogoWithTextControlModel LeftClubControlModel { get => _leftClubControlModel; set => SetField(ref _leftClubControlModel, value); }
        
        public LogoWithTextControlModel RightClubControlModel { get => _rightClubControlModel; set => SetField(ref _rightClubControlModel, value); }
        
        public string SeriesLabel { get => _seriesLabel; set => SetField(ref _seriesLabel, value); }

        public string SeriesResult { get => _seriesResult; set => SetField(ref _seriesResult, value); }

        public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }

        public override void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            LeftClubControlModel = new(LeftStatistics.Club, "", shortText: false, mirrored: true);
            RightClubControlModel = new(RightStatistics.Club, "", shortText: false, mirrored: false);

            // Ranges are checked from the widest group down. Slot 9, for example, gets the short
            // half_final label and a score built from each club's P16_W, such as 4 - 2. From round
            // of 16 to final the backgrounds run dark, light, dark, light.
            if (Index >= 7 && Index <= 14)
            {
                SeriesLabel = GameLanguageService.Get("half_final-short");
                SeriesResult = String.Format("{0} - {1}", LeftStatistics.P16_W, RightStatistics.P16_W);
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }
            else if (Index >= 3 && Index <= 6)
            {
                SeriesLabel = GameLanguageService.Get("quarter_final-short");
                SeriesResult = String.Format("{0} - {1}", LeftStatistics.P8_W, RightStatistics.P8_W);
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
            }
            else if (Index >= 1 && Index <= 2)
            {
                SeriesLabel = GameLanguageService.Get("semi_final-short");
                SeriesResult = String.Format("{0} - {1}", LeftStatistics.P4_W, RightStatistics.P4_W);
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }
            else if (Index == 0)
            {
                SeriesLabel = GameLanguageService.Get("final-short");
                SeriesResult = String.Format("{0} - {1}", LeftStatistics.P2_W, RightStatistics.P2_W);
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
            }
            else
            {
                // Indices outside 0 to 14 get no label, a fixed 0 - 0 score and a transparent
                // background.
                SeriesLabel = "";
                SeriesResult = "0 - 0";
                BackgroundBrush = Brushes.Transparent;
            }

            // Applied after the stage brush, so a pair containing the user's club always uses the
            // user background whatever its stage.
            BackgroundBrush = LeftStatistics.Club.IsUserClub || RightStatistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush;
            
            UnlockInitialization();
        }
        #endregion

        #region - Private properties -

        private int _index;
        
        private GameClubStatistics _leftStatistics;

        private GameClubStatistics _rightStatistics;

        private LogoWithTextControlModel _leftClubControlModel;

        private LogoWithTextControlModel _rightClubControlModel;

        private string _seriesLabel;

        private string _seriesResult;

        private SolidColorBrush _backgroundBrush;

        #endregion
    }
}
