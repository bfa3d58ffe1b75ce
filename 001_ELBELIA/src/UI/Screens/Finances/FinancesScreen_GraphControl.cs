/*
 * Computes the plot data for a twelve-point money graph covering the current season, starting in
 * July of CurrentSeasonYear and ending in June. InitializeModel gathers the user's current money
 * and the season's finance history, then derives the axis extremes and formats them as MinMoney
 * and MaxMoney. For each month up to the current date it stores a Y coordinate in YArray and marks
 * the point visible in VArray.
 */
using ELBELIA.Common;
using ELBELIA.RT.Services;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using RT.Shared;
using System;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
	public class FinancesScreen_GraphControlModel : BaseModel
	{
		#region Fields


		string _minMoney;
		string _maxMoney;

		int[] _yArray;
		Visibility[] _vArray;

		#endregion


		#region Properties

		public string MinMoney
		{
			get => _minMoney;
			set => SetField(ref _minMoney, value);
		}

		public string MaxMoney
		{
			get => _maxMoney;
			set => SetField(ref _maxMoney, value);
		}

		public int[] YArray
		{
			get => _yArray;
			set => SetField(ref _yArray, value);
		}

		public Visibility[] VArray
		{
			get => _vArray;
			set => SetField(ref _vArray, value);
		}

		#endregion



		#region Constructor

		public FinancesScreen_GraphControlModel()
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


			// Month abbreviations are passed in calendar order, starting with January, while the
			// plotted points below start at July.
			Language = new LanguageModel<string>
			(
				key1: GameLanguageService.Get("january-short"),
				key2: GameLanguageService.Get("february-short"),
				key3: GameLanguageService.Get("march-short"),
				key4: GameLanguageService.Get("april-short"),
				key5: GameLanguageService.Get("may-short"),
				key6: GameLanguageService.Get("june-short"),
				key7: GameLanguageService.Get("july-short"),
				key8: GameLanguageService.Get("august-short"),
				key9: GameLanguageService.Get("september-short"),
				key10: GameLanguageService.Get("october-short"),
				key11: GameLanguageService.Get("november-short"),
				key12: GameLanguageService.Get("december-short")
			);


			var currentMoney = GameDatabaseService.User.Finances;
			var userFinancesHistoryList = GameDatabaseService.GetUserFinancesHistoryList(GameDatabaseService.Constants.CurrentSeasonYear);
			// The ±100000 seeds make min at most -100000 and max at least 100000. The scale
			// therefore never collapses to zero, and the ToPercents divisors below are never zero.
			// Example: if every amount is 50000, the axis still runs from -100000 to 100000.
			var allMonies = new[]
			{
				-100000,
				+100000,

				currentMoney
			}.ToList();
			allMonies.AddRange(userFinancesHistoryList.Select(x => x.Money));


			var minMoney = allMonies.Min();
			MinMoney = minMoney.ToMoneyString(monthly: false, rounded: true);

			var maxMoney = allMonies.Max();
			MaxMoney = maxMoney.ToMoneyString(monthly: false, rounded: true);


			YArray = new int[12];
			VArray = new Visibility[12];
			for (var i = 0; i < 12; i++)
			{
				// Index maps to month as i=0 July, i=5 December, i=6 January of the following year
				// and i=11 June.
				var iDate = new DateTime(GameDatabaseService.Constants.CurrentSeasonYear, 7, 1).AddMonths(i);
				var iMonth = iDate.Month;
				// Months after the current date are hidden, and their YArray entries are left at
				// 0.
				if (GameDatabaseService.Constants.CurrentDate >= iDate)
				{
					// A month uses its history entry when one exists, matched by month number
					// only. June and months without an entry fall back to the user's current
					// money.
					var iMoney = userFinancesHistoryList.Any(x => x.Month == iMonth) && (iMonth != 6)
						? userFinancesHistoryList.First(x => x.Month == iMonth).Money
						: currentMoney;

					// 203 is the zero line. Positive amounts are scaled against maxMoney and
					// subtracted from it, and negative amounts are scaled against |minMoney| and
					// added to it. Both use a range of 187, so higher money gives a smaller Y.
					YArray[i] = (iMoney >= 0)
								? 203 - iMoney.ToPercents(maxMoney).PercentsToValue(187) // top
								: 203 + Math.Abs(iMoney).ToPercents(Math.Abs(minMoney)).PercentsToValue(187); // low
					VArray[i] = Visibility.Visible;
				}
				else
				{
					VArray[i] = Visibility.Hidden;
				}
			}


			UnlockInitialization();
		}

		#endregion
	}
}
