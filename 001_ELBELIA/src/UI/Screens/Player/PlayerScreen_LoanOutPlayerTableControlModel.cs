/*
 * Builds the table of clubs negotiating to take the user's player on loan, with one row model per
 * negotiation. The table model turns its list into numbered item models in a single pass and swaps
 * in a new collection. Each row then formats its own patience bar, wage percentages and buttons.
 * Rows keep a reference to the parent PlayerScreenModel so their buttons can redirect the whole
 * screen. Confirming a loan moves it to Info mode. A negotiation whose patience runs out sends it
 * back to LoanOutPlayer mode, which rebuilds the table.
 */
using System;
using System.Collections.Generic;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
	public class PlayerScreen_LoanOutPlayerTableControlModel : BaseModel
	{
		#region Properties

		private PlayerScreenModel _playerScreenModel;
		public PlayerScreenModel PlayerScreenModel
		{
			get { return _playerScreenModel; }
			set { SetField(ref _playerScreenModel, value); }
		}

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private List<GameUserPlayerLoanOutNegotiation> _negotiationList;
		public List<GameUserPlayerLoanOutNegotiation> NegotiationList
		{
			get { return _negotiationList; }
			set { SetField(ref _negotiationList, value); }
		}

		private SmartCollection<PlayerScreen_LoanOutPlayerTableControl_ItemControlModel> _itemControlModelCollection;
		public SmartCollection<PlayerScreen_LoanOutPlayerTableControl_ItemControlModel> ItemControlModelCollection
		{
			get { return _itemControlModelCollection; }
			set { SetField(ref _itemControlModelCollection, value); }
		}

		#endregion

		#region Initialization

		/// <summary>
		/// This placeholder is used when there is nothing to show; it stays collapsed and loads no
		/// data.
		/// </summary>
		public PlayerScreen_LoanOutPlayerTableControlModel()
		{
			Visibility = Visibility.Collapsed;
		}

		public PlayerScreen_LoanOutPlayerTableControlModel(PlayerScreenModel playerScreenModel, GamePlayer player, List<GameUserPlayerLoanOutNegotiation> negotiationList)
		{
			PlayerScreenModel = playerScreenModel;
			Player = player;
			NegotiationList = negotiationList;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			Language = Tuple.Create(GameLanguageService.Get("interest"), GameLanguageService.Get("club"), GameLanguageService.Get("wage"), GameLanguageService.Get("no_negotiation-loan_out_player"));

			// An empty list shows the no-negotiation text instead of the table; any negotiation at
			// all shows the table.
			MainControlsVisibility = (NegotiationList.Count > 0).ToVisibility();
			AlternativeControlsVisibility = (NegotiationList.Count == 0).ToVisibility();

			// Row numbers start at 1, so the first row is odd and gets the light background in the
			// item model.
			Int32 index = 1;
			List<PlayerScreen_LoanOutPlayerTableControl_ItemControlModel> itemControlModelList = new List<PlayerScreen_LoanOutPlayerTableControl_ItemControlModel>();
			foreach (GameUserPlayerLoanOutNegotiation obj in NegotiationList)
			{
				// Every row receives the same parent and player, plus its own negotiation and its
				// position.
				itemControlModelList.Add(new PlayerScreen_LoanOutPlayerTableControl_ItemControlModel(PlayerScreenModel, index, Player, obj));
				index++;
			}
			// All rows are built into a plain list first. A new collection is then created and
			// filled with a single AddRange, rather than adding rows one by one to a bound
			// collection.
			ItemControlModelCollection = new SmartCollection<PlayerScreen_LoanOutPlayerTableControl_ItemControlModel>();
			ItemControlModelCollection.AddRange(itemControlModelList);

			UnlockInitialization();
		}

		#endregion
	}

	/// <summary>
	/// One row of the loan-out table, tied to a single negotiation. Its buttons act on that
	/// negotiation and then refresh either this row or the whole parent screen.
	/// </summary>
	public class PlayerScreen_LoanOutPlayerTableControl_ItemControlModel : BaseModel
	{
		#region Properties

		private PlayerScreenModel _playerScreenModel;
		public PlayerScreenModel PlayerScreenModel
		{
			get { return _playerScreenModel; }
			set { SetField(ref _playerScreenModel, value); }
		}

		private Int32 _index;
		public Int32 Index
		{
			get { return _index; }
			set { SetField(ref _index, value); }
		}

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private GameUserPlayerLoanOutNegotiation _negotiation;
		public GameUserPlayerLoanOutNegotiation Negotiation
		{
			get { return _negotiation; }
			set { SetField(ref _negotiation, value); }
		}

		private int _clubPatience;
		public int ClubPatience
		{
			get { return _clubPatience; }
			set { SetField(ref _clubPatience, value); }
		}

		private SolidColorBrush _clubPatienceBackgroundBrush;
		public SolidColorBrush ClubPatienceBackgroundBrush
		{
			get { return _clubPatienceBackgroundBrush; }
			set { SetField(ref _clubPatienceBackgroundBrush, value); }
		}

		private LogoWithTextControlModel _clubControlModel;
		public LogoWithTextControlModel ClubControlModel
		{
			get { return _clubControlModel; }
			set { SetField(ref _clubControlModel, value); }
		}

		private string _wage;
		public string Wage
		{
			get { return _wage; }
			set { SetField(ref _wage, value); }
		}

		private string _currentWage;
		public string CurrentWage
		{
			get { return _currentWage; }
			set { SetField(ref _currentWage, value); }
		}
		private ButtonModel _negotiateButtonModel;
		public ButtonModel NegotiateButtonModel
		{
			get { return _negotiateButtonModel; }
			set { SetField(ref _negotiateButtonModel, value); }
		}

		private ButtonModel _confirmButtonModel;
		public ButtonModel ConfirmButtonModel
		{
			get { return _confirmButtonModel; }
			set { SetField(ref _confirmButtonModel, value); }
		}

		private SolidColorBrush _backgroundBrush;
		public SolidColorBrush BackgroundBrush
		{
			get { return _backgroundBrush; }
			set { SetField(ref _backgroundBrush, value); }
		}

		#endregion

		#region Initialization

		public PlayerScreen_LoanOutPlayerTableControl_ItemControlModel()
		{
			Visibility = Visibility.Collapsed;
		}

		public PlayerScreen_LoanOutPlayerTableControl_ItemControlModel(PlayerScreenModel playerScreenModel, Int32 index, GamePlayer player, GameUserPlayerLoanOutNegotiation negotiation)
		{
			Visibility = Visibility.Visible;
			PlayerScreenModel = playerScreenModel;
			Index = index;
			Player = player;
			Negotiation = negotiation;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			// As in the loan-in panel, the bar is inverted: a patience of 40 shows as 60, while
			// the brush uses the raw 40.
			ClubPatience = 100 - Negotiation.ClubPatience;
			ClubPatienceBackgroundBrush = Negotiation.ClubPatience.ToProgressBarBackgroundBrush();

			ClubControlModel = new LogoWithTextControlModel(Negotiation.Club, "", false, false, 1);

			// The bracketed offered wage appears only when it differs from the current wage. Both
			// values are percentages of the player's ContractWage.
			Wage = Negotiation.Wage != Negotiation.CurrentWage ? $"({Negotiation.Wage.ToPercents(Player.ContractWage)}%)" : "";
			CurrentWage = $"{Negotiation.CurrentWage.ToPercents(Player.ContractWage)}%";

			// The negotiate button is hidden once the current wage works out to exactly 100
			// percent of the player's contract wage.
			NegotiateButtonModel = new ButtonModel() { Text = "🗘", TextSize = 22, DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"), Visibility = (Negotiation.CurrentWage.ToPercents(Player.ContractWage) != 100).ToVisibility() };
			ConfirmButtonModel = new ButtonModel() { Text = GameLanguageService.Get("loan_out_player"), DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") };

			// Rows alternate colours by position: indexes 1, 3 and 5 get the light brush, and 2, 4
			// and 6 get the dark one.
			BackgroundBrush = Index % 2 != 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

			UnlockInitialization();
		}

		#endregion

		#region Negotiate Button

		public void NegotiateButtonClickAction()
		{
			GameTransferService.NegotiateUserPlayerLoanOutNegotiation(Player, Negotiation);

			// When the club's patience reaches zero, the parent rebuilds the whole loan-out screen
			// instead of this row being refreshed. The return stops the row from reinitializing
			// itself afterwards.
			if (Negotiation.ClubPatience == 0)
			{
				PlayerScreenModel.ScreenMode = EPlayerScreenMode.LoanOutPlayer;
				PlayerScreenModel.InitializeModel();
				return;
			}

			InitializeModel();
		}

		#endregion

		#region Confirm Button

		public void ConfirmButtonClickAction()
		{
			GameTransferService.FinishUserPlayerLoanOutNegotiation(Player, Negotiation);
			// The parent is switched to Info mode and then reinitialized, leaving the loan-out
			// table behind.
			PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
			PlayerScreenModel.InitializeModel();
		}

		#endregion
	}
}
