/*
 * Drives the panel for the user's negotiation to bring a player in on loan. InitializeModel reads
 * the negotiation from the database each time it runs. After NegotiateButtonClickAction asks the
 * transfer service for another round, the panel simply rebuilds itself from the fresh data.
 * ConfirmButtonClickAction closes the deal and hands control back to the parent PlayerScreenModel
 * by switching it to Info mode and reinitializing it. The parameterless constructor produces a
 * collapsed placeholder that loads no data.
 */
using System;
using MoreLinq;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using System.Windows.Media;
using System.Windows;

namespace ELBELIA.UI
{
	public class PlayerScreen_LoanInPlayerControlModel : BaseModel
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

		private ButtonModel _negotiateClubButtonModel;
		public ButtonModel NegotiateClubButtonModel
		{
			get { return _negotiateClubButtonModel; }
			set { SetField(ref _negotiateClubButtonModel, value); }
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

		#endregion

		#region Initialization

		public PlayerScreen_LoanInPlayerControlModel()
		{
			// This placeholder has no player or parent set, so InitializeModel must not be called
			// on it.
			Visibility = Visibility.Collapsed;
		}

		public PlayerScreen_LoanInPlayerControlModel(PlayerScreenModel playerScreenModel, GamePlayer player)
		{
			Visibility = Visibility.Visible;
			PlayerScreenModel = playerScreenModel;
			Player = player;
			InitializeModel();
		}

		public void InitializeModel()
		{
			if (IsInitializationLocked) return;
			LockInitialization();

			Language = Tuple.Create(GameLanguageService.Get("interest"), GameLanguageService.Get("club"), GameLanguageService.Get("wage"), GameLanguageService.Get("no_negotiation-loan_in_player"));

			GameUserPlayerLoanInNegotiation negotiation = GameDatabaseService.GetUserPlayerLoanInNegotiation(Player);

			// A patience of zero switches to the alternative view with the no-negotiation text;
			// any positive patience shows the negotiation controls.
			MainControlsVisibility = (negotiation.ClubPatience > 0).ToVisibility();
			AlternativeControlsVisibility = (negotiation.ClubPatience == 0).ToVisibility();
			// The bar shows the patience used up rather than the patience left. A patience of 70
			// gives ClubPatience 30, while the brush is still chosen from the raw 70.
			ClubPatience = 100 - negotiation.ClubPatience;
			ClubPatienceBackgroundBrush = negotiation.ClubPatience.ToProgressBarBackgroundBrush();

			NegotiateClubButtonModel = new ButtonModel() { Text = "🗘", TextSize = 22, DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") };

			// The offered wage appears in parentheses only when it differs from the current wage.
			// Both values are shown as percentages of the player's ContractWage, and equal values
			// leave Wage empty.
			Wage = negotiation.Wage != negotiation.CurrentWage ? $"({negotiation.Wage.ToPercents(Player.ContractWage)}%)" : "";
			CurrentWage = $"{negotiation.CurrentWage.ToPercents(Player.ContractWage)}%";

			// This button is built the same way as NegotiateClubButtonModel but as a separate
			// instance, so each button binds to its own model.
			NegotiateButtonModel = new ButtonModel() { Text = "🗘", TextSize = 22, DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") };
			ConfirmButtonModel = new ButtonModel() { Text = GameLanguageService.Get("loan_in_player"), DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") };

			UnlockInitialization();
		}

		#endregion

		#region Negotiate Button

		public void NegotiateButtonClickAction()
		{
			GameTransferService.NegotiateUserPlayerLoanInNegotiation(Player);
			// Reinitializing after the service call makes patience, wages and visibilities reflect
			// the updated negotiation read back from the database.
			InitializeModel();
		}

		#endregion

		#region Confirm Button

		public void ConfirmButtonClickAction()
		{
			GameTransferService.FinishUserPlayerLoanInNegotiation(Player);
			// The mode is switched first, so the parent's InitializeModel runs with Info mode
			// already set.
			PlayerScreenModel.ScreenMode = EPlayerScreenMode.Info;
			PlayerScreenModel.InitializeModel();
		}

		#endregion
	}
}
