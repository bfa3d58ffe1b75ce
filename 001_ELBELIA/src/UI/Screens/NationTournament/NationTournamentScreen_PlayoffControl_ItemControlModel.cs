/*
 * Builds the view model for one playoff bracket slot. It takes a slot index and the two nations'
 * statistics, creates a logo model for each side, then picks the round label, the series score and
 * the background brush from the index. Slots 4–7, 2–3, 1 and 0 each read a different win counter
 * from the statistics. Any other index gets an empty label, a "0 - 0" score and a transparent
 * background. A slot that involves the user's nation always ends with the user brush.
 */
using System;
using System.Linq;
using System.Windows.Media;
using ELBELIA.RT.Database.Entities;
using ELBELIA.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class NationTournamentScreen_PlayoffControl_ItemControlModel : BaseModel
	{
		private int _index;
		private GameNationStatistics _leftStatistics;
		private GameNationStatistics _rightStatistics;
		private LogoWithTextControlModel _leftNationControlModel;
		private LogoWithTextControlModel _rightNationControlModel;
		private string _seriesLabel;
		private string _seriesResult;
		private SolidColorBrush _backgroundBrush;

		public int Index { get => _index; set => SetField(ref _index, value); }
		public GameNationStatistics LeftStatistics { get => _leftStatistics; set => SetField(ref _leftStatistics, value); }
		public GameNationStatistics RightStatistics { get => _rightStatistics; set => SetField(ref _rightStatistics, value); }
		public LogoWithTextControlModel LeftNationControlModel { get => _leftNationControlModel; set => SetField(ref _leftNationControlModel, value); }
		public LogoWithTextControlModel RightNationControlModel { get => _rightNationControlModel; set => SetField(ref _rightNationControlModel, value); }
		public string SeriesLabel { get => _seriesLabel; set => SetField(ref _seriesLabel, value); }
		public string SeriesResult { get => _seriesResult; set => SetField(ref _seriesResult, value); }
		public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }

		public NationTournamentScreen_PlayoffControl_ItemControlModel(
			int index,
			GameNationStatistics leftStatistics,
			GameNationStatistics rightStatistics)
		{
			// These properties are set before InitializeModel runs, because it reads Index and
			// both statistics objects.
			this.Index = index;
			this.LeftStatistics = leftStatistics;
			this.RightStatistics = rightStatistics;

			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			LeftNationControlModel = new LogoWithTextControlModel(this.LeftStatistics.Nation, "");
			RightNationControlModel = new LogoWithTextControlModel(this.RightStatistics.Nation, "", false, false);

			//Series
			if (this.Index >= 4 && this.Index <= 7)
			{
				this.SeriesLabel = GameLanguageService.Get("quarter_final-short");
				this.SeriesResult = $"{this.LeftStatistics.P8_W} - {this.RightStatistics.P8_W}";
				this.BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
			}
			else if (this.Index >= 2 && this.Index <= 3)
			{
				// Indexes 2 and 3 show P4_W counts on the light background, so the background
				// alternates between dark and light from round to round.
				this.SeriesLabel = GameLanguageService.Get("semi_final-short");
				this.SeriesResult = $"{this.LeftStatistics.P4_W} - {this.RightStatistics.P4_W}";
				this.BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
			}
			else if (this.Index == 1)
			{
				// Index 1 reads P2B_W and index 0 below reads P2A_W, so the two single-slot rounds
				// keep separate counters.
				this.SeriesLabel = GameLanguageService.Get("final_3-short");
				this.SeriesResult = $"{this.LeftStatistics.P2B_W} - {this.RightStatistics.P2B_W}";
				this.BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-dark");
			}
			else if (this.Index == 0)
			{
				this.SeriesLabel = GameLanguageService.Get("final-short");
				this.SeriesResult = $"{this.LeftStatistics.P2A_W} - {this.RightStatistics.P2A_W}";
				this.BackgroundBrush = ColorTheme.GetBrush("brush-widget-item-default-background-light");
			}
			else
			{
				// Negative indexes and indexes above 7 land here.
				this.SeriesLabel = "";
				this.SeriesResult = "0 - 0";
				this.BackgroundBrush = Brushes.Transparent;
			}
			// This runs after the round choice, so it replaces any round brush, including
			// transparent, whenever either nation is the user's.
			this.BackgroundBrush = this.LeftStatistics.Nation.IsUserNation || this.RightStatistics.Nation.IsUserNation ? ColorTheme.GetBrush("brush-user-background") : this.BackgroundBrush;

			UnlockInitialization();
		}
	}
}
