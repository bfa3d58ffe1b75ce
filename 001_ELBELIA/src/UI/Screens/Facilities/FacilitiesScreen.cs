/*
 * Builds the view-model for the facilities screen from a single mode value. The constructor stores
 * the mode and then calls InitializeModel, which creates the toolbar and the banner. It then
 * creates one model per child control. Controls that match the mode are built with this screen as
 * parent and Visibility.Visible, and the rest use their parameterless constructors. Build and
 * upgrade modes also hand their control a facility slot number from 1 to 6. InitializeModel runs
 * inside the base model's initialization lock, so a call made while the lock is held does nothing.
 */
using ELBELIA.Common;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
	public class FacilitiesScreenModel : BaseModel
	{
		#region Fields


		/// <summary>
		/// Set once in the constructor and read by InitializeModel to choose which child models get
		/// the visible constructor and which facility slot they target.
		/// </summary>
		private EFacilitiesScreenMode _screenMode;
		
		private ToolbarModel _toolbarModel;
		private UserBannerModel _bannerModel;

		private FacilitiesScreen_StadiumControlModel _stadiumControlModel;

		private FacilitiesScreen_BuildFacilityControlModel _buildFacilityControlModel;
		private FacilitiesScreen_UpgradeFacilityControlModel _upgradeFacilityControlModel;
		private FacilitiesScreen_BackgroundLevelControlModel _backgroundLevelControlModel;
		private FacilitiesScreen_UpgradeBackgroundLevelControlModel _upgradeBackgroundLevelControlModel;
		private FacilitiesScreen_StadiumCapacityControlModel _stadiumCapacityControlModel;
		private FacilitiesScreen_UpgradeStadiumCapacityControlModel _upgradeStadiumCapacityControlModel;
		private FacilitiesScreen_TicketsPriceControlModel _ticketsPriceControlModel;
		private FacilitiesScreen_SetTicketsPriceControlModel _setTicketsPriceControlModel;

		#endregion


		#region Properties

		public EFacilitiesScreenMode ScreenMode
		{
			get => _screenMode; 
			set => SetField(ref _screenMode, value);
		}

		public ToolbarModel ToolbarModel
		{
			get => _toolbarModel;
			set => SetField(ref _toolbarModel, value);
		}

		public UserBannerModel BannerModel
		{
			get => _bannerModel;
			set => SetField(ref _bannerModel, value);
		}

		public FacilitiesScreen_StadiumControlModel StadiumControlModel
		{
			get => _stadiumControlModel;
			set => SetField(ref _stadiumControlModel, value);
		}

		public FacilitiesScreen_BuildFacilityControlModel BuildFacilityControlModel
		{
			get => _buildFacilityControlModel;
			set => SetField(ref _buildFacilityControlModel, value);
		}

		public FacilitiesScreen_UpgradeFacilityControlModel UpgradeFacilityControlModel
		{
			get => _upgradeFacilityControlModel;
			set => SetField(ref _upgradeFacilityControlModel, value);
		}

		public FacilitiesScreen_BackgroundLevelControlModel BackgroundLevelControlModel
		{
			get => _backgroundLevelControlModel;
			set => SetField(ref _backgroundLevelControlModel, value);
		}

		public FacilitiesScreen_UpgradeBackgroundLevelControlModel UpgradeBackgroundLevelControlModel
		{
			get => _upgradeBackgroundLevelControlModel;
			set => SetField(ref _upgradeBackgroundLevelControlModel, value);
		}

		public FacilitiesScreen_StadiumCapacityControlModel StadiumCapacityControlModel
		{
			get => _stadiumCapacityControlModel;
			set => SetField(ref _stadiumCapacityControlModel, value);
		}

		public FacilitiesScreen_UpgradeStadiumCapacityControlModel UpgradeStadiumCapacityControlModel
		{
			get => _upgradeStadiumCapacityControlModel;
			set => SetField(ref _upgradeStadiumCapacityControlModel, value);
		}

		public FacilitiesScreen_TicketsPriceControlModel TicketsPriceControlModel
		{
			get => _ticketsPriceControlModel;
			set => SetField(ref _ticketsPriceControlModel, value);
		}

		public FacilitiesScreen_SetTicketsPriceControlModel SetTicketsPriceControlModel
		{
			get => _setTicketsPriceControlModel;
			set => SetField(ref _setTicketsPriceControlModel, value);
		}

		#endregion



		#region Constructor

		public FacilitiesScreenModel(EFacilitiesScreenMode screenMode)
		{
			// Must be assigned before InitializeModel runs, because every child-model choice below
			// reads ScreenMode; swapping the two lines would build the children as if the mode
			// were the enum's default value.
			this.ScreenMode = screenMode;

			InitializeModel();
		}

		#endregion

		#region Methods

		public void InitializeModel()
		{
			// While the base model reports initialization as locked, the method returns without
			// rebuilding anything; the lock is taken just below and released as the last step.
			if (IsInitializationLocked)
			{
				return;
			}
			
			
			LockInitialization();
			
			ToolbarModel = new ToolbarModel();
			
			BannerModel = new UserBannerModel();
			BannerModel.FacilitiesButtonModel.IsEnabled = false;
			
			// Only Info mode gets the parent-aware, visible stadium control; every other mode
			// falls back to the parameterless constructor.
			StadiumControlModel = ScreenMode == EFacilitiesScreenMode.Info ? new(this, Visibility.Visible) : new();

			// Stays 0 for modes the switch does not list, such as Info, UpgradeBackgroundLevel,
			// UpgradeStadiumCapacityLevel or SetTicketsPrice. In those modes the value is never
			// passed on, because neither facility model takes the visible constructor.
			var fIndex = 0;
			switch (ScreenMode)
			{
				case EFacilitiesScreenMode.BuildFirstFacility:
				case EFacilitiesScreenMode.UpgradeFirstFacility:
				{
					fIndex = 1;
					break;
				}
				case EFacilitiesScreenMode.BuildSecondFacility:
				case EFacilitiesScreenMode.UpgradeSecondFacility:
				{
					fIndex = 2; 
					break;
				}
				case EFacilitiesScreenMode.BuildThirdFacility:
				case EFacilitiesScreenMode.UpgradeThirdFacility:
				{
					fIndex = 3;
					break;
				}
				case EFacilitiesScreenMode.BuildFourthFacility:
				case EFacilitiesScreenMode.UpgradeFourthFacility:
				{
					fIndex = 4;
					break;
				}
				case EFacilitiesScreenMode.BuildFifthFacility:
				case EFacilitiesScreenMode.UpgradeFifthFacility:
				{
					fIndex = 5;
					break;
				}
				case EFacilitiesScreenMode.BuildSixthFacility:
				case EFacilitiesScreenMode.UpgradeSixthFacility:
				{
					fIndex = 6;
					break;
				}
			}

			// These arrays must list the same modes as the switch cases above; a build or upgrade
			// mode added to only one place would either get slot 0 or be built with the
			// parameterless constructor.
			var buildFacilitiesScreenModes = new[]
			{
				EFacilitiesScreenMode.BuildFirstFacility,
				EFacilitiesScreenMode.BuildSecondFacility,
				EFacilitiesScreenMode.BuildThirdFacility,
				EFacilitiesScreenMode.BuildFourthFacility,
				EFacilitiesScreenMode.BuildFifthFacility,
				EFacilitiesScreenMode.BuildSixthFacility
			};
			var upgradeFacilitiesScreenModes = new[]
			{
				EFacilitiesScreenMode.UpgradeFirstFacility,
				EFacilitiesScreenMode.UpgradeSecondFacility,
				EFacilitiesScreenMode.UpgradeThirdFacility,
				EFacilitiesScreenMode.UpgradeFourthFacility,
				EFacilitiesScreenMode.UpgradeFifthFacility,
				EFacilitiesScreenMode.UpgradeSixthFacility
			};


			// Example: for UpgradeThirdFacility the switch gives fIndex 3, this line takes the
			// parameterless branch, and the next line builds the upgrade control with (this,
			// Visible, 3).
			BuildFacilityControlModel = buildFacilitiesScreenModes.Contains(ScreenMode) ? new(this, Visibility.Visible, fIndex) : new();
			UpgradeFacilityControlModel = upgradeFacilitiesScreenModes.Contains(ScreenMode) ? new(this, Visibility.Visible, fIndex) : new();
			// The background level, stadium capacity and ticket price display models are always
			// built with this parent, whatever the mode; only their Upgrade or Set counterparts
			// depend on ScreenMode.
			BackgroundLevelControlModel = new(this);
			UpgradeBackgroundLevelControlModel = ScreenMode == EFacilitiesScreenMode.UpgradeBackgroundLevel ? new(this, Visibility.Visible) : new();
			StadiumCapacityControlModel = new(this);
			UpgradeStadiumCapacityControlModel = ScreenMode == EFacilitiesScreenMode.UpgradeStadiumCapacityLevel ? new(this, Visibility.Visible) : new();
			TicketsPriceControlModel = new(this);
			SetTicketsPriceControlModel = ScreenMode == EFacilitiesScreenMode.SetTicketsPrice ? new(this, Visibility.Visible) : new();


			UnlockInitialization();
		}

		#endregion
	}
}
