/*
 * Builds the view models for a player's transfer history table. The outer model takes the history
 * entries, sets the localized headers and the empty-list flag, and wraps each entry in an item
 * model while walking the list backwards. Each item model formats the date, maps the entry's type
 * to a localized label and builds a club logo model. It shows money and years only when they are
 * positive, on a background that alternates by display position. All the work happens once, in the
 * constructors, through InitializeModel under the initialization lock.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class PlayerScreen_TransferHistoryTableControlModel : BaseModel
	{
		#region Properties

		private List<GamePlayerTransferHistory> _transferHistoryList;
		public List<GamePlayerTransferHistory> TransferHistoryList
		{
			get { return _transferHistoryList; }
			set { SetField(ref _transferHistoryList, value); }
		}

		private SmartCollection<PlayerScreen_TransferHistoryTableControl_ItemControlModel> _itemControlModelCollection;
		public SmartCollection<PlayerScreen_TransferHistoryTableControl_ItemControlModel> ItemControlModelCollection
		{
			get { return _itemControlModelCollection; }
			set { SetField(ref _itemControlModelCollection, value); }
		}

		#endregion

		#region Initialization

		/// <summary>
		/// transferHistoryList must be non-null; InitializeModel reads its Count at once.
		/// </summary>
		public PlayerScreen_TransferHistoryTableControlModel(List<GamePlayerTransferHistory> transferHistoryList)
		{
			TransferHistoryList = transferHistoryList;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			Language = new
			{
				HistoryLabel = GameLanguageService.Get("history"),
				TypeLabel = GameLanguageService.Get("type"),
				ClubLabel = GameLanguageService.Get("club"),
				MoneyLabel = GameLanguageService.Get("value"),
				YearsLabel = GameLanguageService.Get("years"),
				EmptyCollectionDescLabel = GameLanguageService.Get("no_history")
			};

			// With no entries, the no-history text is shown and the collection stays empty.
			AlternativeControlsVisibility = (TransferHistoryList.Count == 0).ToVisibility();

			// The latest transfer first
			List<PlayerScreen_TransferHistoryTableControl_ItemControlModel> itemControlModelList = new List<PlayerScreen_TransferHistoryTableControl_ItemControlModel>();
			for (int i = TransferHistoryList.Count - 1; i >= 0; i--)
			{
				// The index passed is the item's display position, not its position in the source
				// list. With three entries, entry 2 gets index 0 (light), entry 1 gets index 1
				// (dark) and entry 0 gets index 2 (light), so the stripes always start light at
				// the top row.
				itemControlModelList.Add(new PlayerScreen_TransferHistoryTableControl_ItemControlModel(itemControlModelList.Count, TransferHistoryList[i]));
			}
			// A new collection replaces any earlier one and is filled with a single AddRange call.
			ItemControlModelCollection = new SmartCollection<PlayerScreen_TransferHistoryTableControl_ItemControlModel>();
			ItemControlModelCollection.AddRange(itemControlModelList);

			UnlockInitialization();
		}

		#endregion
	}

	public class PlayerScreen_TransferHistoryTableControl_ItemControlModel : BaseModel
	{
		#region Properties

		private int _index;
		public int Index
		{
			get { return _index; }
			set { SetField(ref _index, value); }
		}

		private GamePlayerTransferHistory _transferHistory;
		public GamePlayerTransferHistory TransferHistory
		{
			get { return _transferHistory; }
			set { SetField(ref _transferHistory, value); }
		}

		private String _dateText;
		public String DateText
		{
			get { return _dateText; }
			set { SetField(ref _dateText, value); }
		}

		private String _typeText;
		public String TypeText
		{
			get { return _typeText; }
			set { SetField(ref _typeText, value); }
		}

		private LogoWithTextControlModel _clubControlModel;
		public LogoWithTextControlModel ClubControlModel
		{
			get { return _clubControlModel; }
			set { SetField(ref _clubControlModel, value); }
		}

		private String _moneyText;
		public String MoneyText
		{
			get { return _moneyText; }
			set { SetField(ref _moneyText, value); }
		}

		private String _yearsText;
		public String YearsText
		{
			get { return _yearsText; }
			set { SetField(ref _yearsText, value); }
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
		/// transferHistory must be non-null, since InitializeModel reads it straight away.
		/// </summary>
		public PlayerScreen_TransferHistoryTableControl_ItemControlModel(int index, GamePlayerTransferHistory transferHistory)
		{
			Index = index;
			TransferHistory = transferHistory;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			DateText = TransferHistory.Date.ToDateString();

			// Each of the nine listed types maps to its own language key; any type not listed
			// leaves TypeText unset.
			switch (TransferHistory.Type)
			{
				case EGamePlayerTransferHistory.SignContract:
					TypeText = GameLanguageService.Get("sign_contract");
					break;
				case EGamePlayerTransferHistory.ExtendContract:
					TypeText = GameLanguageService.Get("extend_contract");
					break;
				case EGamePlayerTransferHistory.TerminateContract:
					TypeText = GameLanguageService.Get("terminate_contract");
					break;
				case EGamePlayerTransferHistory.Exchange:
					TypeText = GameLanguageService.Get("do_transfer");
					break;
				case EGamePlayerTransferHistory.BuySell:
					TypeText = GameLanguageService.Get("buy_player");
					break;
				case EGamePlayerTransferHistory.SendToLoan:
					TypeText = GameLanguageService.Get("loan_out_player");
					break;
				case EGamePlayerTransferHistory.RecallFromLoan:
					TypeText = GameLanguageService.Get("recall_from_loan");
					break;
				case EGamePlayerTransferHistory.SendToFarm:
					TypeText = GameLanguageService.Get("send_to_farm");
					break;
				case EGamePlayerTransferHistory.RecallFromFarm:
					TypeText = GameLanguageService.Get("recall_from_farm");
					break;
			}

			// A missing club gives an empty logo model instead of null.
			ClubControlModel = TransferHistory.Club != null ? new LogoWithTextControlModel(TransferHistory.Club, "", false, false, 1) : new LogoWithTextControlModel();

			// Contracts carry the monthly wage, buys the price paid
			bool isContract = TransferHistory.Type == EGamePlayerTransferHistory.SignContract || TransferHistory.Type == EGamePlayerTransferHistory.ExtendContract;
			// A zero or negative amount leaves the cell blank. isContract is passed as the second
			// flag of ToMoneyString and is the only argument that differs between entries.
			MoneyText = TransferHistory.Money > 0 ? TransferHistory.Money.ToMoneyString(false, isContract, true) : "";
			// Years also show only when above zero, so 0 gives an empty cell and 3 gives "3".
			YearsText = TransferHistory.Years > 0 ? $"{TransferHistory.Years}" : "";

			// Even display positions get the light brush and odd ones the dark.
			BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

			UnlockInitialization();
		}

		#endregion
	}
}
