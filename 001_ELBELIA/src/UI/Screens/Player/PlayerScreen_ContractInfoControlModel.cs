/*
 * Builds the display state for a player's contract panel: the value text, which of two control
 * sets is visible, the club whose badge and colours are shown, and the contract wage, years and
 * brush. The constructor stores the player and runs InitializeModel once. The three click handlers
 * read Player.CurrentClub at click time, either to move to the Team screen inside the game or to
 * open an external web page in the default browser.
 */
using System;
using ELBELIA.RT.Database.Common;
using System.Diagnostics;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows.Media;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Windows;

namespace ELBELIA.UI
{
	public class PlayerScreen_ContractInfoControlModel : BaseModel
	{
		#region Properties

		private GamePlayer _player;
		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value); }
		}

		private string _playerValue;
		public string PlayerValue
		{
			get { return _playerValue; }
			set { SetField(ref _playerValue, value); }
		}

		private string _clubName;
		public string ClubName
		{
			get { return _clubName; }
			set { SetField(ref _clubName, value); }
		}

		private byte[] _clubImage;
		public byte[] ClubImage
		{
			get { return _clubImage; }
			set { SetField(ref _clubImage, value); }
		}

		private SolidColorBrush _clubForegroundBrush;
		public SolidColorBrush ClubForegroundBrush
		{
			get { return _clubForegroundBrush; }
			set { SetField(ref _clubForegroundBrush, value); }
		}

		private SolidColorBrush _clubBackgroundBrush;
		public SolidColorBrush ClubBackgroundBrush
		{
			get { return _clubBackgroundBrush; }
			set { SetField(ref _clubBackgroundBrush, value); }
		}

		private Visibility _clubWikiLinkVisibility;
		public Visibility ClubWikiLinkVisibility
		{
			get { return _clubWikiLinkVisibility; }
			set { SetField(ref _clubWikiLinkVisibility, value); }
		}

		private Visibility _clubEliteProspectsLinkVisibility;
		public Visibility ClubEliteProspectsLinkVisibility
		{
			get { return _clubEliteProspectsLinkVisibility; }
			set { SetField(ref _clubEliteProspectsLinkVisibility, value); }
		}

		private string _contractYears;
		public string ContractYears
		{
			get { return _contractYears; }
			set { SetField(ref _contractYears, value); }
		}

		private string _contractWage;
		public string ContractWage
		{
			get { return _contractWage; }
			set { SetField(ref _contractWage, value); }
		}

		private SolidColorBrush _contractBrush;
		public SolidColorBrush ContractBrush
		{
			get { return _contractBrush; }
			set { SetField(ref _contractBrush, value); }
		}

		#endregion

		#region Initialization

		public PlayerScreen_ContractInfoControlModel(GamePlayer player)
		{
			// Player must be set before InitializeModel runs, because that method dereferences it
			// straight away.
			Player = player;
			InitializeModel();
		}

		public void InitializeModel()
		{
			// The early return while initialization is locked keeps a nested call from rebuilding
			// the properties halfway through; UnlockInitialization releases the lock at the end of
			// the method.
			if (IsInitializationLocked) return;
			LockInitialization();

			Language = Tuple.Create(GameLanguageService.Get("contract"), GameLanguageService.Get("value"), GameLanguageService.Get("no_contract"));

			PlayerValue = Player.CurrentValue.ToMoneyString(false, false, true);

			// The two visibilities are exact complements. Main controls show only for an active
			// player with at least one contract year; the alternative controls, with the
			// no-contract text, show in every other case.
			MainControlsVisibility = (Player.Type == EGamePlayer.Active && Player.ContractYears > 0).ToVisibility();
			AlternativeControlsVisibility = (Player.Type != EGamePlayer.Active || !(Player.ContractYears > 0)).ToVisibility();

			// A loan club takes priority over the contract club and is shown even when the player
			// is inactive or has no contract years. If neither branch applies, the club and
			// contract properties keep whatever values they already had.
			if (Player.LoanClub != null)
			{
				GameClub club = Player.LoanClub;
				ClubName = club.CurrentName;
				ClubImage = club.Image;
				ClubForegroundBrush = club.ForegroundColorBrush;
				ClubBackgroundBrush = club.BackgroundColorBrush;
				// The wiki link shows only when the club has a non-empty WikiKey. The second
				// external link is always visible once a club is displayed.
				ClubWikiLinkVisibility = (!String.IsNullOrEmpty(club.WikiKey)).ToVisibility();
				ClubEliteProspectsLinkVisibility = Visibility.Visible;
				// In the loan branch, wage, years and brush still come from the player object, not
				// from the loan club.
				ContractWage = Player.ToContractWageString();
				ContractYears = Player.ToContractYearsString();
				ContractBrush = Player.ToContractBackgroundBrush();
			}
			else if (Player.Type == EGamePlayer.Active && Player.ContractYears > 0)
			{
				GameClub club = Player.ContractClub;
				ClubName = club.CurrentName;
				ClubImage = club.Image;
				ClubForegroundBrush = club.ForegroundColorBrush;
				ClubBackgroundBrush = club.BackgroundColorBrush;
				ClubWikiLinkVisibility = (!String.IsNullOrEmpty(club.WikiKey)).ToVisibility();
				ClubEliteProspectsLinkVisibility = Visibility.Visible;
				ContractWage = Player.ToContractWageString();
				ContractYears = Player.ToContractYearsString();
				ContractBrush = Player.ToContractBackgroundBrush();
			}

			UnlockInitialization();
		}

		#endregion

		#region Click Actions

		/// <summary>
		/// Moves to the Team screen, passing the mode as the enum's name string. Only the non-user
		/// branch also passes the club Id, which tells the Team screen whose roster to open.
		/// </summary>
		public void ClubLinkClickAction()
		{
			if (Player.CurrentClub.IsUserClub)
			{
				GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
			}
			else
			{
				GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", Player.CurrentClub.Id);
			}
		}

		public void ClubWikiLinkClickAction(object sender)
		{
			// UseShellExecute must be true so that Process.Start hands the web address to the
			// system's default handler instead of trying to run it as an executable.
			Process.Start(new ProcessStartInfo("https://en.wikipedia.org/wiki/" + Player.CurrentClub.WikiKey) { UseShellExecute = true });
		}

		public void ClubEliteProspectsLinkClickAction(object sender)
		{
			// The team page address is built from the club's Key, not its WikiKey.
			Process.Start(new ProcessStartInfo("https://www.eliteprospects.com/team/" + Player.CurrentClub.Key) { UseShellExecute = true });
		}

		#endregion
	}
}
