/*
 * Builds the view models for a player's statistics table. The outer model takes a player and a
 * list of per-season statistics rows, picks column labels for a skater or a goalie, and wraps each
 * row in an item model tagged with its list position. Each item model turns its row into a season
 * label, league and club logo models, and two four-value arrays for the regular season and the
 * playoffs. It then fades rows from other seasons and alternates row backgrounds by index. Both
 * models do their work once, inside the constructor, guarded by the initialization lock.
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

namespace ELBELIA.UI
{
	public class PlayerScreen_StatisticsTableControlModel : BaseModel
	{
		#region Properties

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private List<GamePlayerStatistics> _statisticsList;
		public List<GamePlayerStatistics> StatisticsList
		{
			get { return _statisticsList; }
			set { SetField(ref _statisticsList, value); }
		}

		private SmartCollection<PlayerScreen_StatisticsTableControl_ItemControlModel> _itemControlModelCollection;
		public SmartCollection<PlayerScreen_StatisticsTableControl_ItemControlModel> ItemControlModelCollection
		{
			get { return _itemControlModelCollection; }
			set { SetField(ref _itemControlModelCollection, value); }
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Placeholder form: the panel is collapsed and InitializeModel is not run, so Player,
		/// StatisticsList and ItemControlModelCollection stay null.
		/// </summary>
		public PlayerScreen_StatisticsTableControlModel()
		{
			Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Both arguments must be non-null; InitializeModel reads Player.Position and
		/// StatisticsList.Count without checks.
		/// </summary>
		public PlayerScreen_StatisticsTableControlModel(GamePlayer player, List<GamePlayerStatistics> statisticsList)
		{
			Player = player;
			StatisticsList = statisticsList;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			// For goalies the last three column headers switch from goals, assists and points to
			// goals against, goals-against average and saves, in the same order as the goalie
			// value arrays built by the item model.
			bool isGoalie = Player.Position == EGamePlayerPosition.G;

			Language = new
			{
				SeasonLabel = GameLanguageService.Get("season"),
				LeagueLabel = GameLanguageService.Get("league"),
				ClubLabel = GameLanguageService.Get("club"),
				RegularLabel = GameLanguageService.Get("regular_stage"),
				PlayoffLabel = GameLanguageService.Get("playoff"),
				GPShortLabel = GameLanguageService.Get("stats-gp-short"),
				GShortLabel = !isGoalie ? GameLanguageService.Get("stats-g-short") : GameLanguageService.Get("stats-ga-short"),
				AShortLabel = !isGoalie ? GameLanguageService.Get("stats-a-short") : GameLanguageService.Get("stats-gaa-short"),
				TPShortLabel = !isGoalie ? GameLanguageService.Get("stats-tp-short") : GameLanguageService.Get("stats-svs-short"),
				EmptyCollectionDescLabel = GameLanguageService.Get("empty_results")
			};

			// An empty list shows the empty-results text and leaves the item collection empty.
			AlternativeControlsVisibility = (StatisticsList.Count == 0).ToVisibility();

			List<PlayerScreen_StatisticsTableControl_ItemControlModel> itemControlModelList = new List<PlayerScreen_StatisticsTableControl_ItemControlModel>();
			for (int i = 0; i < StatisticsList.Count; i++)
			{
				// The loop index becomes the row's Index, which the item model uses for its
				// alternating background.
				itemControlModelList.Add(new PlayerScreen_StatisticsTableControl_ItemControlModel(i, StatisticsList[i]));
			}
			// A fresh collection replaces any earlier one, and the items go in through a single
			// AddRange call.
			ItemControlModelCollection = new SmartCollection<PlayerScreen_StatisticsTableControl_ItemControlModel>();
			ItemControlModelCollection.AddRange(itemControlModelList);

			UnlockInitialization();
		}

		#endregion
	}

	public class PlayerScreen_StatisticsTableControl_ItemControlModel : BaseModel
	{
		#region Properties

		private int _index;
		public int Index
		{
			get { return _index; }
			set { SetField(ref _index, value); }
		}

		private GamePlayerStatistics _statistics;
		public GamePlayerStatistics Statistics
		{
			get { return _statistics; }
			set { SetField(ref _statistics, value); }
		}

		private String _seasonText;
		public String SeasonText
		{
			get { return _seasonText; }
			set { SetField(ref _seasonText, value); }
		}

		private LogoWithTextControlModel _leagueControlModel;
		public LogoWithTextControlModel LeagueControlModel
		{
			get { return _leagueControlModel; }
			set { SetField(ref _leagueControlModel, value); }
		}

		private LogoWithTextControlModel _clubControlModel;
		public LogoWithTextControlModel ClubControlModel
		{
			get { return _clubControlModel; }
			set { SetField(ref _clubControlModel, value); }
		}

		private String[] _regularValueArray;
		public String[] RegularValueArray
		{
			get { return _regularValueArray; }
			set { SetField(ref _regularValueArray, value); }
		}

		private String[] _playoffValueArray;
		public String[] PlayoffValueArray
		{
			get { return _playoffValueArray; }
			set { SetField(ref _playoffValueArray, value); }
		}

		private SolidColorBrush _backgroundBrush;
		public SolidColorBrush BackgroundBrush
		{
			get { return _backgroundBrush; }
			set { SetField(ref _backgroundBrush, value); }
		}

		#endregion

		#region Initialization

		/// <summary>
		/// statistics must be non-null, since InitializeModel reads it at once.
		/// </summary>
		public PlayerScreen_StatisticsTableControl_ItemControlModel(int index, GamePlayerStatistics statistics)
		{
			Index = index;
			Statistics = statistics;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			SeasonText = Statistics.SeasonYear.ToSeasonString();
			// A missing league or club gives an empty logo model instead of null, so the cell
			// still gets a model to bind to.
			LeagueControlModel = Statistics.League != null ? new LogoWithTextControlModel(Statistics.League) : new LogoWithTextControlModel();
			ClubControlModel = Statistics.Club != null ? new LogoWithTextControlModel(Statistics.Club, "", false, false, 1) : new LogoWithTextControlModel();

			// The choice follows this row's own Position, not the table's player. The four values
			// line up with the four headers: GP, G, A, TP for skaters, and GP, GA, GAA, SVS for
			// goalies. The goalie average and saves are formatted by ToGAAString and ToSVSString.
			if (Statistics.Position != EGamePlayerPosition.G)
			{
				RegularValueArray = new[] { $"{Statistics.R_GP}", $"{Statistics.R_G}", $"{Statistics.R_A}", $"{Statistics.R_TP}" };
				PlayoffValueArray = new[] { $"{Statistics.P_GP}", $"{Statistics.P_G}", $"{Statistics.P_A}", $"{Statistics.P_TP}" };
			}
			else
			{
				RegularValueArray = new[] { $"{Statistics.R_GP}", $"{Statistics.R_GA}", Statistics.R_GAA.ToGAAString(), Statistics.R_SVS.ToSVSString() };
				PlayoffValueArray = new[] { $"{Statistics.P_GP}", $"{Statistics.P_GA}", Statistics.P_GAA.ToGAAString(), Statistics.P_SVS.ToSVSString() };
			}

			// Rows from any season other than the current one are drawn at half opacity.
			Opacity = Statistics.SeasonYear != GameDatabaseService.Constants.CurrentSeasonYear ? 0.5 : 1;
			// Even indexes get the light brush and odd ones the dark, so rows 0, 1 and 2 come out
			// light, dark, light.
			BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

			UnlockInitialization();
		}

		#endregion
	}
}
