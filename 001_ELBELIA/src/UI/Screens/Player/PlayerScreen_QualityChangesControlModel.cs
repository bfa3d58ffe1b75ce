/*
 * Lists how a player's quality changed season by season. The list model wraps each recorded
 * GamePlayerQualityChange in an item model. When there is at least one, it appends a synthetic
 * entry for the current season whose previous and current quality both equal the player's present
 * Quality. Each item sets its own text, opacity and arrow by comparing its season year with the
 * current one. Past seasons are dimmed and show an arrow, while current-season entries are drawn
 * at full strength without one.
 */
using System;
using System.Collections.Generic;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
	public class PlayerScreen_QualityChangesControlModel : BaseModel
	{
		#region Properties

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private List<GamePlayerQualityChange> _qualityChangeList;
		public List<GamePlayerQualityChange> QualityChangeList
		{
			get { return _qualityChangeList; }
			set { SetField(ref _qualityChangeList, value); }
		}

		private SmartCollection<PlayerScreen_QualityChangesControl_ItemControlModel> _itemControlModelCollection;
		public SmartCollection<PlayerScreen_QualityChangesControl_ItemControlModel> ItemControlModelCollection
		{
			get { return _itemControlModelCollection; }
			set { SetField(ref _itemControlModelCollection, value); }
		}

		#endregion

		#region Initialization

		public PlayerScreen_QualityChangesControlModel()
		{
			Visibility = Visibility.Collapsed;
		}

		public PlayerScreen_QualityChangesControlModel(GamePlayer player, List<GamePlayerQualityChange> qualityChangeList)
		{
			Player = player;
			QualityChangeList = qualityChangeList;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			Language = Tuple.Create(GameLanguageService.Get("quality_change"), GameLanguageService.Get("no_quality_change"));

			// Only the alternative visibility, for the no-change text, is set here; it is visible
			// exactly when the list is empty.
			AlternativeControlsVisibility = (QualityChangeList.Count == 0).ToVisibility();

			List<PlayerScreen_QualityChangesControl_ItemControlModel> itemControlModelList = new List<PlayerScreen_QualityChangesControl_ItemControlModel>();
			foreach (var obj in QualityChangeList)
			{
				itemControlModelList.Add(new PlayerScreen_QualityChangesControl_ItemControlModel(Player, obj));
			}
			// The current-season row is appended only after real entries exist, so an empty
			// history shows the no-change text and no rows.
			if (itemControlModelList.Count > 0)
			{
				// The synthetic change is built in memory and passed straight to an item model.
				itemControlModelList.Add(new PlayerScreen_QualityChangesControl_ItemControlModel(Player, new GamePlayerQualityChange() { Player = Player, SeasonYear = GameDatabaseService.Constants.CurrentSeasonYear, PreviousQuality = Player.Quality, CurrentQuality = Player.Quality}));
			}
			ItemControlModelCollection = new SmartCollection<PlayerScreen_QualityChangesControl_ItemControlModel>();
			ItemControlModelCollection.AddRange(itemControlModelList);

			UnlockInitialization();
		}

		#endregion
	}

	/// <summary>
	/// One entry in the quality history. It has no placeholder constructor, so it always needs a
	/// player and a change.
	/// </summary>
	public class PlayerScreen_QualityChangesControl_ItemControlModel : BaseModel
	{
		#region Properties

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private GamePlayerQualityChange _qualityChange;
		public GamePlayerQualityChange QualityChange
		{
			get { return _qualityChange; }
			set { SetField(ref _qualityChange, value); }
		}

		private String _qualityText;
		public String QualityText
		{
			get { return _qualityText; }
			set { SetField(ref _qualityText, value); }
		}

		private String _seasonText;
		public String SeasonText
		{
			get { return _seasonText; }
			set { SetField(ref _seasonText, value); }
		}

		private Visibility _arrowVisibility;
		public Visibility ArrowVisibility
		{
			get { return _arrowVisibility; }
			set { SetField(ref _arrowVisibility, value); }
		}

		#endregion

		#region Initialization

		public PlayerScreen_QualityChangesControl_ItemControlModel(GamePlayer player, GamePlayerQualityChange qualityChange)
		{
			Player = player;
			QualityChange = qualityChange;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			// Entries from any season other than the current one are drawn at half opacity.
			// Current-season entries, including the appended synthetic one, stay at 1.
			Opacity = QualityChange.SeasonYear != GameDatabaseService.Constants.CurrentSeasonYear ? 0.5 : 1;
			// The text comes from PreviousQuality adjusted with the player's QualityDownFake and
			// QualityUpFake values. For the appended row, that means the player's present quality.
			QualityText = QualityChange.PreviousQuality.ToVisibleQualityString(Player.QualityDownFake, Player.QualityUpFake);
			SeasonText = QualityChange.SeasonYear.ToSeasonString();
			// The arrow uses the same season test as the opacity, so it appears on exactly the
			// dimmed entries.
			ArrowVisibility = (QualityChange.SeasonYear != GameDatabaseService.Constants.CurrentSeasonYear).ToVisibility();

			UnlockInitialization();
		}

		#endregion
	}
}
