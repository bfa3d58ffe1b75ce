/*
 * Builds the finances table from the user's finance diary entries for the current season year.
 * InitializeModel sorts entry types into income and expenditure groups. It then sums the rounded
 * amounts of each group for the current month and for the whole season, and derives the overall
 * figures from those sums. Finally it fills ItemControlModelCollection with one row model per
 * diary type.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;
using System;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
	public class FinancesScreen_TableControlModel : BaseModel
	{
		#region Fields


		private string _incomesMonthly;
		private string _incomesYearly;

		private string _expendituresMonthly;
		private string _expendituresYearly;

		private string _overallMonthly;
		private string _overallYearly;
		
		
		/// <summary>
		/// One row per diary type, each built from a row number and a type.
		/// </summary>
		private SmartCollection<FinancesScreen_TableControl_ItemControlModel> _itemControlModelCollection;

		#endregion


		#region Properties

		public string IncomesMonthly
		{
			get => _incomesMonthly;
			set => SetField(ref _incomesMonthly, value);
		}

		public string IncomesYearly
		{
			get => _incomesYearly;
			set => SetField(ref _incomesYearly, value);
		}

		public string ExpendituresMonthly
		{
			get => _expendituresMonthly;
			set => SetField(ref _expendituresMonthly, value);
		}

		public string ExpendituresYearly
		{
			get => _expendituresYearly;
			set => SetField(ref _expendituresYearly, value);
		}

		public string OverallMonthly
		{
			get => _overallMonthly;
			set => SetField(ref _overallMonthly, value);
		}

		public string OverallYearly
		{
			get => _overallYearly;
			set => SetField(ref _overallYearly, value);
		}

		

		
		public SmartCollection<FinancesScreen_TableControl_ItemControlModel> ItemControlModelCollection
		{
			get => _itemControlModelCollection;
			set => SetField(ref _itemControlModelCollection, value);
		}

		#endregion



		#region Constructor

		public FinancesScreen_TableControlModel()
		{
			InitializeModel();
		}

		#endregion


		#region Methods

		public void InitializeModel()
		{
			if (IsInitializationLocked)
			{
				return;
			}


			LockInitialization();


			Language = new LanguageModel<string>
			(
				GameLanguageService.Get("month"),
				GameLanguageService.Get("season")
			);

			// Only the month number is compared, so the monthly sums rely on the diary list
			// already being limited to CurrentSeasonYear.
			var currentMonth = GameDatabaseService.Constants.CurrentDate.Month;
			var userFinancesDiaryList = GameDatabaseService.GetUserFinancesDiaryList(GameDatabaseService.Constants.CurrentSeasonYear).ToList();

			// Entry types outside these two arrays are left out of every total below.
			var positive = new[]
			{
				EGameFinancesDiary.Sponsors,
				EGameFinancesDiary.Tickets,
				EGameFinancesDiary.TransfersPlus,
				EGameFinancesDiary.Prize
			};
			var negative = new[]
			{
				EGameFinancesDiary.Wages,
				EGameFinancesDiary.TransfersMinus,
				EGameFinancesDiary.Upgrades,
			};


			// Each entry is rounded with ToRoundedNumber before summing, so a total is the sum of
			// rounded amounts rather than the rounded sum.
			var incomesMonthly = userFinancesDiaryList.Where(x => positive.Contains(x.Type) && x.Month == currentMonth).Sum(x => x.Money.ToRoundedNumber());
			var incomesYearly = userFinancesDiaryList.Where(x => positive.Contains(x.Type)).Sum(x => x.Money.ToRoundedNumber());

			var expendituresMonthly = userFinancesDiaryList.Where(x => negative.Contains(x.Type) && x.Month == currentMonth).Sum(x => x.Money.ToRoundedNumber());
			var expendituresYearly = userFinancesDiaryList.Where(x => negative.Contains(x.Type)).Sum(x => x.Money.ToRoundedNumber());
			

			IncomesMonthly = incomesMonthly.ToMoneyString(false, false, false);
			IncomesYearly = incomesYearly.ToMoneyString(false, false, false);

			ExpendituresMonthly = expendituresMonthly.ToMoneyString(false, false, false);
			ExpendituresYearly = expendituresYearly.ToMoneyString(false, false, false);
			
			// Overall adds the two sums, so it is a net balance when expenditure entries carry
			// negative amounts.
			OverallMonthly = (incomesMonthly + expendituresMonthly).ToMoneyString(false, false, false);
			OverallYearly = (incomesYearly + expendituresYearly).ToMoneyString(false, false, false);


			// Income rows are numbered 1 to 4 and expenditure rows 6 to 8, and no row uses 5. The
			// expenditure rows list Upgrades before TransfersMinus, which differs from the order
			// of the negative array.
			var ds = new[]
			{
				new FinancesScreen_TableControl_ItemControlModel(1, EGameFinancesDiary.Sponsors),
				new FinancesScreen_TableControl_ItemControlModel(2, EGameFinancesDiary.Tickets),
				new FinancesScreen_TableControl_ItemControlModel(3, EGameFinancesDiary.TransfersPlus),
				new FinancesScreen_TableControl_ItemControlModel(4, EGameFinancesDiary.Prize),

				new FinancesScreen_TableControl_ItemControlModel(6, EGameFinancesDiary.Wages),
				new FinancesScreen_TableControl_ItemControlModel(7, EGameFinancesDiary.Upgrades),
				new FinancesScreen_TableControl_ItemControlModel(8, EGameFinancesDiary.TransfersMinus)
			};
			// A new collection replaces any earlier one and is filled in a single AddRange call.
			ItemControlModelCollection = new();
			ItemControlModelCollection.AddRange(ds);


			UnlockInitialization();
		}

		#endregion
	}
}
