/*
 * Builds the view-model for the finances screen. InitializeModel creates the toolbar and a banner
 * whose finances button is disabled, then creates the jersey, offers, graph and table child
 * models. It fills three header label/value pairs for sponsors income, facilities income and
 * wages. Each label is localized text with a colon appended. Each value is read from the user's
 * club and formatted with ToMoneyString using the same three flags. All of this is computed once,
 * when the model is constructed.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class FinancesScreenModel : BaseModel
	{
		#region Fields

		private ToolbarModel _toolbarModel;
		private UserBannerModel _bannerModel;

		private FinancesScreen_JerseyControlModel _jerseyControlModel;
		private FinancesScreen_OffersControlModel _offersControlModel;
		private FinancesScreen_GraphControlModel _graphControlModel;
		private FinancesScreen_TableControlModel _tableControlModel;



		/// <summary>
		/// Header text is kept as pairs, a localized label plus a formatted money value, for
		/// sponsors income, facilities income and wages.
		/// </summary>
		private string _headerSponsorsIncomeLabel;
		private string _headerSponsorsIncomeValue;

		private string _headerFacilitiesIncomeLabel;
		private string _headerFacilitiesIncomeValue;

		private string _headerWagesLabel;
		private string _headerWagesValue;

		#endregion


		#region Properties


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

		public FinancesScreen_JerseyControlModel JerseyControlModel
		{
			get => _jerseyControlModel; 
			set => SetField(ref _jerseyControlModel, value);
		}

		public FinancesScreen_OffersControlModel OffersControlModel
		{
			get => _offersControlModel;
			set => SetField(ref _offersControlModel, value);
		}

		public FinancesScreen_GraphControlModel GraphControlModel
		{
			get => _graphControlModel;
			set => SetField(ref _graphControlModel, value);
		}

		public FinancesScreen_TableControlModel TableControlModel
		{
			get => _tableControlModel;
			set => SetField(ref _tableControlModel, value);
		}



		public string HeaderSponsorsIncomeLabel
		{
			get => _headerSponsorsIncomeLabel;
			set => SetField(ref _headerSponsorsIncomeLabel, value);
		}

		public string HeaderSponsorsIncomeValue
		{
			get => _headerSponsorsIncomeValue;
			set => SetField(ref _headerSponsorsIncomeValue, value);
		}



		public string HeaderFacilitiesIncomeLabel
		{
			get => _headerFacilitiesIncomeLabel;
			set => SetField(ref _headerFacilitiesIncomeLabel, value);
		}

		public string HeaderFacilitiesIncomeValue
		{
			get => _headerFacilitiesIncomeValue;
			set => SetField(ref _headerFacilitiesIncomeValue, value);
		}



		public string HeaderWagesLabel
		{
			get => _headerWagesLabel;
			set => SetField(ref _headerWagesLabel, value);
		}

		public string HeaderWagesValue
		{
			get => _headerWagesValue;
			set => SetField(ref _headerWagesValue, value);
		}

		#endregion



		#region Constructor

		public FinancesScreenModel()
		{
			InitializeModel();
		}

		#endregion


		#region Methods

		public void InitializeModel()
		{
			// Returns at once while the base model's initialization lock is held, so a call made
			// during initialization cannot rebuild the child models.
			if (IsInitializationLocked)
			{
				return;
			}


			LockInitialization();

			ToolbarModel = new ToolbarModel();
			
			BannerModel = new UserBannerModel();
			BannerModel.FinancesButtonModel.IsEnabled = false;
			
			JerseyControlModel = new FinancesScreen_JerseyControlModel();
			// The offers control is the only child here that receives a reference to this screen
			// model; the jersey, graph and table models are built standalone.
			OffersControlModel = new FinancesScreen_OffersControlModel(this);
			GraphControlModel = new FinancesScreen_GraphControlModel();
			TableControlModel = new FinancesScreen_TableControlModel();
			
			

			// Example: if the "header-sponsors_income" key resolves to "Sponsors income", the
			// label becomes "Sponsors income:".
			HeaderSponsorsIncomeLabel = GameLanguageService.Get("header-sponsors_income") + ":";
			// The three header values use identical ToMoneyString flags so they format the same
			// way; changing one without the others would make the header inconsistent.
			HeaderSponsorsIncomeValue = GameFinancesService.GetCurrentMonthClubSponsorsIncome(GameDatabaseService.User.Club).ToMoneyString(false, true, false);

			HeaderFacilitiesIncomeLabel = GameLanguageService.Get("header-facilities_income") + ":";
			HeaderFacilitiesIncomeValue = GameFinancesService.GetCurrentMonthClubFacilitiesIncome(GameDatabaseService.User.Club).ToMoneyString(false, true, false);

			HeaderWagesLabel = GameLanguageService.Get("header-wages") + ":";
			// Wages come straight from the club's CurrentMonthWages, while the two income values
			// are computed through GameFinancesService.
			HeaderWagesValue = GameDatabaseService.User.Club.CurrentMonthWages.ToMoneyString(false, true, false);


			UnlockInitialization();
		}

		#endregion
	}
}
