/*
 * Builds one row of a club tournament standings table. The constructor stores the row index, the
 * club's statistics and the table's club, playoff and relegation counts, then calls
 * InitializeModel. InitializeModel turns those statistics into display strings and picks the row's
 * background brush. Every property setter goes through SetField from BaseModel. InitializeModel
 * reads Statistics and Statistics.Club directly, so the statistics must be non-null, and the
 * counts must be assigned before it runs, which the constructor's order ensures.
 */
using ELBELIA.Common;
using RT.Shared;
using ELBELIA.RT.Database.Entities;
using System;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class ClubTournamentScreen_TableControl_ItemControlModel : BaseModel
    {
		private int _index;
		private GameClubStatistics _statistics;
		private int _clubsCount;
		private int _playoffCount;
		private int _relegationCount;
		private string _position;
		private LogoWithTextControlModel _clubControlModel;
		private string _gp;
		private string _w;
		private string _otw;
		private string _otl;
		private string _l;
		private string _gfa;
		private string _gpm;
		private string _tp;
		private SolidColorBrush _backgroundBrush;
		
		public int Index
		{
            get { return _index; }
            set { SetField(ref _index, value); }
        }
		public GameClubStatistics Statistics
		{
            get { return _statistics; }
            set { SetField(ref _statistics, value); }
        }
		public int ClubsCount
		{
            get { return _clubsCount; }
            set { SetField(ref _clubsCount, value); }
        }
		public int PlayoffCount
		{
			get { return _playoffCount; }
			set { SetField(ref _playoffCount, value); }
		}
		public int RelegationCount
		{
			get { return _relegationCount; }
			set { SetField(ref _relegationCount, value); }
		}
		public string Position
		{
            get { return _position; }
            set { SetField(ref _position, value); }
        }
		public LogoWithTextControlModel ClubControlModel
		{
            get { return _clubControlModel; }
            set { SetField(ref _clubControlModel, value); }
        }
		public string GP
		{
            get { return _gp; }
            set { SetField(ref _gp, value); }
        }
		public string W
		{
            get { return _w; }
            set { SetField(ref _w, value); }
        }
		public string OTW
		{
            get { return _otw; }
            set { SetField(ref _otw, value); }
        }
		public string OTL
		{
            get { return _otl; }
            set { SetField(ref _otl, value); }
        }
		public string L
		{
            get { return _l; }
            set { SetField(ref _l, value); }
        }
		public string GFA
		{
            get { return _gfa; }
            set { SetField(ref _gfa, value); }
        }
		public string GPM
		{
            get { return _gpm; }
            set { SetField(ref _gpm, value); }
        }
		public string TP
		{
            get { return _tp; }
            set { SetField(ref _tp, value); }
        }
		public SolidColorBrush BackgroundBrush
		{
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }
		
		public ClubTournamentScreen_TableControl_ItemControlModel(int index,
                                                                  GameClubStatistics statistics,
																  int clubsCount,
																  int playoffCount,
																  int relegationCount)
		{
			Index = index;
            Statistics = statistics;
			ClubsCount = clubsCount;
			PlayoffCount = playoffCount;
			RelegationCount = relegationCount;
            // Runs last, because the position, zone colors and display strings all depend on the
            // values assigned just above.
            InitializeModel();
        }

		public void InitializeModel()
		{
			// While the initialization lock is held, a further call returns at once instead of
			// rebuilding the row.
			if (IsInitializationLocked) return;

			LockInitialization();

			// Index is zero-based, so index 0 shows as "1.".
			Position = $"{Index + 1}.";
			ClubControlModel = new LogoWithTextControlModel(Statistics.Club, "");
			GP = $"{Statistics.GP}";
			W = $"{Statistics.W}";
			OTW = $"{Statistics.OTW}";
			OTL = $"{Statistics.OTL}";
			L = $"{Statistics.L}";
			// Goals for and against are joined with a colon, so 12 for and 7 against shows "12:7".
			GFA = $"{Statistics.GF}:{Statistics.GA}";
			// If ToFormatedNumber returns null, the cell shows an empty string.
			GPM = Statistics.GPM.ToFormatedNumber() ?? "";
			TP = $"{Statistics.TP}";

			// The playoff zone is checked first, so a row that is also in the relegation range
			// gets green. For example, with PlayoffCount 4, indices 0 to 3 are green, alternating
			// light for even and dark for odd indices.
			if (Index < PlayoffCount)
            {
                BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-green-background-light") : ColorTheme.GetBrush("brush-widget-item-green-background-dark");
            }
            else if (Index >= (ClubsCount - RelegationCount))
            {
                // The relegation zone is the last RelegationCount rows. With 14 clubs and
                // RelegationCount 2, indices 12 and 13 are red.
                BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : ColorTheme.GetBrush("brush-widget-item-red-background-dark");
            }
            else
            {
			    BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }

            // The user's own club replaces whichever zone or default brush was chosen above.
            BackgroundBrush = Statistics.Club.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush;

			UnlockInitialization();
		}
    }
}
