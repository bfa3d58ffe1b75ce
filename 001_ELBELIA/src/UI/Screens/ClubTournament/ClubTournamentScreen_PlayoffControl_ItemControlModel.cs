/*
 * Holds the display state for one tie of the knockout bracket: the two clubs' logo models, a short
 * round label, the series score and a background. InitializeModel reads Index as the tie's
 * position in the bracket list built by the playoff control model, picks the round from it, and
 * shows both clubs' win counters for that round as the score. Both statistics entries and their
 * Club must be non-null.
 */
namespace ELBELIA.UI {
    using ELBELIA.Common;
    using ELBELIA.RT;
    using ELBELIA.RT.Database.Entities;
    using ELBELIA.RT.Services;
    using System.Windows.Media;

    public class ClubTournamentScreen_PlayoffControl_ItemControlModel : BaseModel {
        #region Bindable Properties

        public int Index {
            get => _index;
            set => SetField(ref _index, value);
        }
        int _index;

        public GameClubStatistics LeftStatistics {
            get => _leftStatistics;
            set => SetField(ref _leftStatistics, value);
        }
        GameClubStatistics _leftStatistics;

        public GameClubStatistics RightStatistics {
            get => _rightStatistics;
            set => SetField(ref _rightStatistics, value);
        }
        GameClubStatistics _rightStatistics;

        public LogoWithTextControlModel LeftClubControlModel {
            get => _leftClubControlModel;
            set => SetField(ref _leftClubControlModel, value);
        }
        LogoWithTextControlModel _leftClubControlModel;

        public LogoWithTextControlModel RightClubControlModel {
            get => _rightClubControlModel;
            set => SetField(ref _rightClubControlModel, value);
        }
        LogoWithTextControlModel _rightClubControlModel;

        public string SeriesLabel {
            get => _seriesLabel;
            set => SetField(ref _seriesLabel, value);
        }
        string _seriesLabel;

        public string SeriesResult {
            get => _seriesResult;
            set => SetField(ref _seriesResult, value);
        }
        string _seriesResult;

        public SolidColorBrush BackgroundBrush {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }
        SolidColorBrush _backgroundBrush;
        #endregion

        /// <summary>
        /// index is a bracket position, not a row number: 0 is the final, 1–2 the semi-finals, 3–6
        /// the quarter-finals and 7–14 the sixteen-club round.
        /// </summary>
        public ClubTournamentScreen_PlayoffControl_ItemControlModel(int index, GameClubStatistics leftStatistics, GameClubStatistics rightStatistics) {
            Index = index;
            LeftStatistics = leftStatistics;
            RightStatistics = rightStatistics;
            InitializeModel();
        }

        public void InitializeModel() {
            if (IsInitializationLocked) return;
            LockInitialization();

            // The left club uses the default LogoWithTextControlModel options; the right one
            // passes both optional flags as false, as the fixtures rows do for the away club.
            LeftClubControlModel = new LogoWithTextControlModel(LeftStatistics.Club, "");
            RightClubControlModel = new LogoWithTextControlModel(RightStatistics.Club, "", false, false);

            // Each round reads its own win counter, so a tie at position 9 where the clubs won 3
            // and 1 games in the sixteen-club round shows "3 - 1" under the half-final label.
            // Backgrounds alternate dark, light, dark, light from the widest round to the final.
            if (Index >= 7 && Index <= 14) {
                SeriesLabel = GameLanguageService.Get("half_final-short");
                SeriesResult = $"{LeftStatistics.P16_W} - {RightStatistics.P16_W}";
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }
            else if (Index >= 3 && Index <= 6) {
                SeriesLabel = GameLanguageService.Get("quarter_final-short");
                SeriesResult = $"{LeftStatistics.P8_W} - {RightStatistics.P8_W}";
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
            }
            else if (Index >= 1 && Index <= 2) {
                SeriesLabel = GameLanguageService.Get("semi_final-short");
                SeriesResult = $"{LeftStatistics.P4_W} - {RightStatistics.P4_W}";
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }
            else if (Index == 0) {
                SeriesLabel = GameLanguageService.Get("final-short");
                SeriesResult = $"{LeftStatistics.P2_W} - {RightStatistics.P2_W}";
                BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
            }
            else {
                SeriesLabel = "";
                SeriesResult = "0 - 0";
                BackgroundBrush = Brushes.Transparent;
            }

            // This runs last so that the user highlight overrides whichever round brush was picked
            // above.
            BackgroundBrush = LeftStatistics.Club.IsUserClub || RightStatistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush;

            UnlockInitialization();
        }
    }
}
