/*
 * Builds the display data for one row of a match list: a date label, a home or away marker, and a
 * logo-with-text model for the opposing club whose text adds the club's table place when one is
 * found. The constructor stores the index, match and statistics list through the notifying
 * setters, then runs InitializeModel, which reads only those values and global services. The place
 * comes from the supplied list, from freshly loaded league statistics, or from the opponent's
 * Champions League group, depending on the match.
 */
using System.Collections.Generic;
using System.Linq;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class TacticsScreen_MatchesControl_ItemControlModel : BaseModel
	{
		#region Variable declarations

		#region _index variable

		private int _index;

		#endregion _index variable
		#region _match variable

		private GameClubMatch _match;

		#endregion _match variable
		#region _statisticsList variable

		/// <summary>
		/// When the opponent appears here, its position in this list as given becomes the rank, so
		/// the caller's ordering decides the number shown.
		/// </summary>
		private List<GameClubStatistics> _statisticsList;

		#endregion _statisticsList variable
		#region _dateLabel variable

		private string _dateLabel;

		#endregion _dateLabel variable
		#region _homeAwayLabel variable

		private string _homeAwayLabel;

		#endregion _homeAwayLabel variable
		#region _clubControlModel variable

		private LogoWithTextControlModel _clubControlModel;

		#endregion _clubControlModel variable

		#endregion Variable declarations

		#region Property definitions

		#region Index property

		public int Index
		{
			get => _index;
			set => SetField(ref _index, value, nameof(Index));
		}

		#endregion Index property
		#region Match property

		public GameClubMatch Match
		{
			get => _match;
			set => SetField(ref _match, value, nameof(Match));
		}

		#endregion Match property
		#region StatisticsList property

		public List<GameClubStatistics> StatisticsList
		{
			get => _statisticsList;
			set => SetField(ref _statisticsList, value, nameof(StatisticsList));
		}

		#endregion StatisticsList property
		#region DateLabel property

		public string DateLabel
		{
			get => _dateLabel;
			set => SetField(ref _dateLabel, value, nameof(DateLabel));
		}

		#endregion DateLabel property
		#region HomeAwayLabel property

		public string HomeAwayLabel
		{
			get => _homeAwayLabel;
			set => SetField(ref _homeAwayLabel, value, nameof(HomeAwayLabel));
		}

		#endregion HomeAwayLabel property
		#region ClubControlModel property

		public LogoWithTextControlModel ClubControlModel
		{
			get => _clubControlModel;
			set => SetField(ref _clubControlModel, value, nameof(ClubControlModel));
		}

		#endregion ClubControlModel property

		#endregion Property definitions

		#region Constructors

		public TacticsScreen_MatchesControl_ItemControlModel(int index, GameClubMatch match,
			List<GameClubStatistics> statisticsList)
		{
			Index = index;
			Match = match;
			StatisticsList = statisticsList;

			InitializeModel();
		}

		#endregion Constructors

		#region Methods
		#region InitializeModel method
		public void InitializeModel()
		{
			// A call made while the lock is set returns without changing any label.
			if (IsInitializationLocked)
				return;
			LockInitialization();

			DateLabel = Match.Date.ToDateString();
			HomeAwayLabel = Match.HomeClub.IsUserClub
				? GameLanguageService.Get("home-short")
				: GameLanguageService.Get("away-short");
			// Uses the same IsUserClub test as the marker above: AwayClub when the user's club
			// plays at home, otherwise HomeClub.
			var club = Match.HomeClub.IsUserClub ? Match.AwayClub : Match.HomeClub;
			// Stays 0 for a match that has no league and is not a Champions League main-stage
			// game; a rank of 0 shows no place.
			var rank = 0;
			if (Match.League != null)
			{
				GameClubStatistics statisticsForClub = StatisticsList.FirstOrDefault(x => x.Club.Id == club.Id);

				if (statisticsForClub == null) {
					// The opponent is missing from the supplied list, so the current season's
					// statistics of the opponent's own league are ordered and its position there
					// is used.
					List<GameClubStatistics> statisticsList = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(club.League, GameDatabaseService.Constants.CurrentSeasonYear));
					rank = statisticsList.FindIndex(x => x.Club.Id == club.Id) + 1;
				} else {
					// FindIndex is 0-based, so adding 1 gives the place: the third entry, index 2,
					// becomes rank 3.
					rank = StatisticsList.FindIndex(x => x.Club.Id == club.Id) + 1;                
				}
				
			}
			else if (Match.Tournament == EGameClubTournament.ChampionsLeague &&
			         Match.Type == EGameClubMatch.MainStage)
			{
				// Only clubs in the opponent's Champions League group are kept, so the rank is the
				// place within that group.
				var statisticsList = GameClubStatisticsService.OrderStatistics(
					GameDatabaseService.GetClubStatisticsList(Match.Tournament,
						GameDatabaseService.Constants.CurrentSeasonYear).Where(x =>
						x.TournamentGroup == club.ChampionsLeagueTournamentGroup));

				rank = statisticsList.FindIndex(x => x.Club.Id == club.Id) + 1;
			}

			// Rank 0, which includes FindIndex's -1 plus 1, shows the name alone; rank 4 shows the
			// name followed by "(4.)".
			ClubControlModel = new LogoWithTextControlModel(club,
				rank <= 0 ? $"{club.CurrentName}" : $"{club.CurrentName} ({rank}.)");

			UnlockInitialization();
		}
		#endregion InitializeModel method
		#endregion Methods
	}
}
