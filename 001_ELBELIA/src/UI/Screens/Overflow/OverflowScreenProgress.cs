/*
 * Carries progress figures for the overflow screen: a date string plus a match progress value, its
 * maximum and a time text.
 */
namespace ELBELIA.UI
{
	public class OverflowScreenProgress
	{
		public string CurrentDate { get; set; }
		public int MatchesProgressValue { get; set; }
		public int MatchesProgressMax { get; set; }
		public string MatchesTime { get; set; }

		/// <summary>
		/// With only a date, progress starts at 0 of 100 and MatchesTime stays null.
		/// </summary>
		public OverflowScreenProgress(string currentDate)
		{
			this.CurrentDate = currentDate;
			this.MatchesProgressValue = 0;
			this.MatchesProgressMax = 100;
		}

		public OverflowScreenProgress(string currentDate, int matchesProgressValue, int matchesProgressMax, string matchesTime)
		{
			this.CurrentDate = currentDate;
			this.MatchesProgressValue = matchesProgressValue;
			this.MatchesProgressMax = matchesProgressMax;
			this.MatchesTime = matchesTime;
		}
	}
}
