/*
 * A view model for a league screen that keeps cascading pick lists for nation, league, season,
 * conference and division, and builds the table, fixtures, playoff, history and playout child
 * models from database queries for the current picks. Assigning a Selected property calls
 * RefreshModel with flags naming which lists below it to rebuild. RefreshModel holds a refresh
 * lock, so the setter calls it makes itself return at once, and once past the lock it rebuilds
 * every child model. Both constructors call InitializeModel, which creates the toolbar and banner
 * models and runs a full refresh.
 */
namespace ELBELIA.UI
{
	using System;
	using System.Linq;
	using MoreLinq;

	using RT;
	using RT.Database;
	using RT.Database.Common;
	using RT.Database.Entities;
	using RT.Services;

	using ELBELIA.Common;
	using ELBELIA.RT;
	using System.Windows;

	public class LeagueScreenModel: BaseModel
	{
		#region Private variables
		private ToolbarModel _toolbarModel;
		private UserBannerModel _bannerModel;

		/// <summary>
		/// Optional preferred league from the constructor; while set, every nation or league
		/// rebuild picks its nation and league ahead of the previous pick.
		/// </summary>
		private GameLeague _league;
		private SmartCollection<GameNation> _nationList;
		private GameNation _selectedNation;
		private SmartCollection<GameLeague> _leagueList;
		private GameLeague _selectedLeague;
		private SmartCollection<GameSeasonWithText> _seasonList;
		private GameSeasonWithText _selectedSeason;
		/// <summary>
		/// Both visibility fields are recomputed from the selected league's type at the end of
		/// every refresh.
		/// </summary>
		private Visibility _conferenceVisibility;
		private SmartCollection<GameConferenceWithText> _conferenceList;
		private GameConferenceWithText _selectedConference;
		private Visibility _divisionVisibility;
		private SmartCollection<GameDivisionWithText> _divisionList;
		private GameDivisionWithText _selectedDivision;

		private LeagueScreen_TableControlModel _tableControlModel;
		private LeagueScreen_FixturesControlModel _fixturesControlModel;
		private LeagueScreen_PlayoffControlModel _playoffControlModel;
		private LeagueScreen_HistoryControlModel _historyControlModel;
		private LeagueScreen_PlayoutControlModel _playoutControlModel;
		private LeagueScreen_PlayoutTableControlModel _playoutTableControlModel;
		#endregion

		#region Public properties
		public ToolbarModel ToolbarModel
		{
			get { return _toolbarModel; }
			set { SetField(ref _toolbarModel, value); }
		}
		public UserBannerModel BannerModel
		{
			get { return _bannerModel; }
			set { SetField(ref _bannerModel, value); }
		}

		public GameLeague League
		{
			get { return _league; }
			set { SetField(ref _league, value); }
		}
		public SmartCollection<GameNation> NationList
		{
			get { return _nationList; }
			set { SetField(ref _nationList, value); }
		}
		public GameNation SelectedNation
		{
			get { return _selectedNation; }
			set
			{
				SetField(ref _selectedNation, value);
				// Runs on every assignment. A new nation changes the leagues offered, and through
				// the league type the conferences and divisions. Seasons do not depend on the
				// nation, so they stay as they are.
				RefreshModel(refreshNationList: false, refreshLeagueList: true, refreshSeasonList: false, refreshConferenceList: true, refreshDivisionList: true);
			}
		}
		public SmartCollection<GameLeague> LeagueList
		{
			get { return _leagueList; }
			set { SetField(ref _leagueList, value); }
		}
		public GameLeague SelectedLeague
		{
			get { return _selectedLeague; }
			set
			{
				SetField(ref _selectedLeague, value);
				// Conference and division choices depend on the league's Type, so both lists are
				// rebuilt.
				RefreshModel(refreshNationList: false, refreshLeagueList: false, refreshSeasonList: false, refreshConferenceList: true, refreshDivisionList: true);
			}
		}
		public SmartCollection<GameSeasonWithText> SeasonList
		{
			get { return _seasonList; }
			set { SetField(ref _seasonList, value); }
		}
		public GameSeasonWithText SelectedSeason
		{
			get { return _selectedSeason; }
			set
			{
				SetField(ref _selectedSeason, value);
				// With all flags false, only the visibility values and the child models are
				// rebuilt for the new season year.
				RefreshModel(refreshNationList: false, refreshLeagueList: false, refreshSeasonList: false, refreshConferenceList: false, refreshDivisionList: false);
			}
		}
		public Visibility ConferenceVisibility
		{
			get { return _conferenceVisibility; }
			set { SetField(ref _conferenceVisibility, value); }
		}
		public SmartCollection<GameConferenceWithText> ConferenceList
		{
			get { return _conferenceList; }
			set { SetField(ref _conferenceList, value); }
		}
		public GameConferenceWithText SelectedConference
		{
			get { return _selectedConference; }
			set
			{
				SetField(ref _selectedConference, value);
				// Division choices depend on which conference is chosen (A1/A2 or B1/B2), so only
				// the division list is rebuilt.
				RefreshModel(refreshNationList: false, refreshLeagueList: false, refreshSeasonList: false, refreshConferenceList: false, refreshDivisionList: true);
			}
		}
		public Visibility DivisionVisibility
		{
			get { return _divisionVisibility; }
			set { SetField(ref _divisionVisibility, value); }
		}
		public SmartCollection<GameDivisionWithText> DivisionList
		{
			get { return _divisionList; }
			set { SetField(ref _divisionList, value); }
		}
		public GameDivisionWithText SelectedDivision
		{
			get { return _selectedDivision; }
			set
			{
				SetField(ref _selectedDivision, value);
				RefreshModel(refreshNationList: false, refreshLeagueList: false, refreshSeasonList: false, refreshConferenceList: false, refreshDivisionList: false);
			}
		}

		public LeagueScreen_TableControlModel TableControlModel
		{
			get { return _tableControlModel; }
			set { SetField(ref _tableControlModel, value); }
		}
		public LeagueScreen_FixturesControlModel FixturesControlModel
		{
			get { return _fixturesControlModel; }
			set { SetField(ref _fixturesControlModel, value); }
		}
		public LeagueScreen_PlayoffControlModel PlayoffControlModel
		{
			get { return _playoffControlModel; }
			set { SetField(ref _playoffControlModel, value); }
		}
		public LeagueScreen_HistoryControlModel HistoryControlModel
		{
			get { return _historyControlModel; }
			set { SetField(ref _historyControlModel, value); }
		}
		public LeagueScreen_PlayoutControlModel PlayoutControlModel
		{
			get { return _playoutControlModel; }
			set { SetField(ref _playoutControlModel, value); }
		}
		public LeagueScreen_PlayoutTableControlModel PlayoutTableControlModel
		{
			get { return _playoutTableControlModel; }
			set { SetField(ref _playoutTableControlModel, value); }
		}
		#endregion

		#region Constructors
		public LeagueScreenModel()
		{
			InitializeModel();
		}

		public LeagueScreenModel(GameLeague league)
		{
			// Set before InitializeModel so that the first refresh preselects this league and its
			// nation.
			this.League = league;

			InitializeModel();
		}
		#endregion

		#region Initialization
		public void InitializeModel()
		{
			// Guards against running initialization again while it is already in progress.
			if (IsInitializationLocked) return;
			LockInitialization();

			ToolbarModel = new ToolbarModel();
			BannerModel = new UserBannerModel();
			// The leagues button is disabled on this screen.
			BannerModel.LeaguesButtonModel.IsEnabled = false;

			RefreshModel(refreshNationList: true, refreshLeagueList: true, refreshSeasonList: true, refreshConferenceList: true, refreshDivisionList: true);

			UnlockInitialization();
		}
		#endregion

		#region Refresh
		public void RefreshModel(bool refreshNationList = true,
								 bool refreshLeagueList = true,
								 bool refreshSeasonList = true,
								 bool refreshConferenceList = true,
								 bool refreshDivisionList = true)
		{
			// The assignments below call the Selected setters, which call back into this method.
			// The lock makes those nested calls return here, so the outer call's flags alone
			// decide what is rebuilt.
			if (IsRefreshLocked) return;
			LockRefresh();

			if (refreshNationList)
			{
				// Kept before the list is replaced so that the same nation can be picked again by
				// Id.
				var selectedNation = this.SelectedNation;

				this.NationList = new SmartCollection<GameNation>();
				GameDatabaseService.GetLeagueNationList().OrderBy(x => x.CurrentName).ForEach(x => NationList.Add(x));

				// Preference order is the constructor league's nation, then the previous pick,
				// then the nation of the user club's league. The last step uses First, which
				// throws InvalidOperationException if no nation matches.
				this.SelectedNation = this.NationList.FirstOrDefault(x => x.Id == this.League?.Nation.Id) ?? this.NationList.FirstOrDefault(x => x.Id == selectedNation?.Id) ?? this.NationList.First(x => x.Id == GameDatabaseService.User.Club.League.Nation.Id);
			}
			if (refreshLeagueList)
			{
				var league = this.SelectedLeague;

				this.LeagueList = new SmartCollection<GameLeague>();
				// Leagues are sorted by MaxQuality from highest to lowest, so the final fallback
				// below picks the highest one.
				GameDatabaseService.GetLeagueList(this.SelectedNation).OrderByDescending(x => x.MaxQuality).ForEach(x => LeagueList.Add(x));

				// Example: League is null and the previous pick had Id 5, but the new nation has
				// no league 5. The chain then tries the user club's league and finally takes the
				// first entry. First throws if the list is empty.
				this.SelectedLeague = this.LeagueList.FirstOrDefault(x => x.Id == this.League?.Id) ?? this.LeagueList.FirstOrDefault(x => x.Id == league?.Id) ?? this.LeagueList.FirstOrDefault(x => x.Id == GameDatabaseService.User.Club.League.Id) ?? this.LeagueList.First();
			}
			if (refreshSeasonList)
			{
				var season = this.SelectedSeason;

				this.SeasonList = new SmartCollection<GameSeasonWithText>();
				GameDatabaseService.GetSeasonList().ForEach(x => SeasonList.Add(x));

				// Seasons are matched by Year. With no earlier pick, the first season in the list
				// is selected.
				this.SelectedSeason = this.SeasonList.FirstOrDefault(x => x.Year == season?.Year) ?? this.SeasonList.First();
			}
			if (refreshConferenceList)
			{
				var conference = this.SelectedConference;

				this.ConferenceList = new SmartCollection<GameConferenceWithText>();
				// NotSet always heads the list; A and B are added only for Conferences or
				// Divisions leagues.
				this.ConferenceList.Add(new GameConferenceWithText(this.SelectedLeague, EGameClubConference.NotSet));
				if (this.SelectedLeague.Type == EGameLeague.Conferences || this.SelectedLeague.Type == EGameLeague.Divisions)
				{
					this.ConferenceList.Add(new GameConferenceWithText(this.SelectedLeague, EGameClubConference.A));
					this.ConferenceList.Add(new GameConferenceWithText(this.SelectedLeague, EGameClubConference.B));
				}

				// The old pick is matched by conference value, so A carries over to another league
				// that has conferences. Otherwise the choice falls back to NotSet.
				this.SelectedConference = this.ConferenceList.FirstOrDefault(x => x.Conference == conference?.Conference) ?? this.ConferenceList.First();
			}
			if (refreshDivisionList)
			{
				var division = this.SelectedDivision;

				this.DivisionList = new SmartCollection<GameDivisionWithText>();
				this.DivisionList.Add(new GameDivisionWithText(this.SelectedLeague, EGameClubDivision.NotSet));
				// Divisions appear only in a Divisions league once a real conference is chosen.
				// Example: conference B gives NotSet, B1, B2, and a previous pick of A2 finds no
				// match, so NotSet is chosen.
				if (this.SelectedLeague.Type == EGameLeague.Divisions && this.SelectedConference != null && this.SelectedConference.Conference != EGameClubConference.NotSet)
				{
					if (this.SelectedConference.Conference == EGameClubConference.A)
					{
						this.DivisionList.Add(new GameDivisionWithText(this.SelectedLeague, EGameClubDivision.A1));
						this.DivisionList.Add(new GameDivisionWithText(this.SelectedLeague, EGameClubDivision.A2));
					}
					else
					{
						this.DivisionList.Add(new GameDivisionWithText(this.SelectedLeague, EGameClubDivision.B1));
						this.DivisionList.Add(new GameDivisionWithText(this.SelectedLeague, EGameClubDivision.B2));
					}
				}

				this.SelectedDivision = this.DivisionList.FirstOrDefault(x => x.Division == division?.Division) ?? this.DivisionList.First();
			}

			// Computed on every refresh whatever the flags, because the selected league may have
			// changed through a nested setter.
			ConferenceVisibility = (this.SelectedLeague.Type == EGameLeague.Conferences || this.SelectedLeague.Type == EGameLeague.Divisions).ToVisibility();
			DivisionVisibility = (this.SelectedLeague.Type == EGameLeague.Divisions).ToVisibility();






			// Models

			var statisticsList = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(this.SelectedLeague, this.SelectedSeason.Year), false, false, false, false, false);
			// Whole-league matches for the season; the fixtures list is not narrowed by conference
			// or division.
			var matchList = GameDatabaseService.GetClubMatchList(this.SelectedLeague, this.SelectedSeason.Year);

			var playoffCount = GameLeagueService.GetPlayoffClubsCount(this.SelectedLeague);
			var playoutCount = GameLeagueService.GetPlayoutClubsCount(this.SelectedLeague);
			var relegationCount = GameLeagueService.GetRelegationClubsCount(this.SelectedLeague);

			// May be null; every use below goes through the null-conditional operator.
			var pair = GameDatabaseService.GetMajorLeaguePair(this.SelectedLeague);

			// The table uses the narrowest chosen group. A division gets its own statistics and
			// zero for all three counts. A conference gets its statistics and only the playoff
			// count. Otherwise the full league list gets the playoff, playout and relegation
			// counts.
			if (this.SelectedDivision != null && this.SelectedDivision.Division != EGameClubDivision.NotSet)
			{
				TableControlModel = new LeagueScreen_TableControlModel(GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(this.SelectedLeague, this.SelectedConference.Conference, this.SelectedDivision.Division, this.SelectedSeason.Year), false, false, false, false, false), 0, 0, 0);
			}
			else if (this.SelectedConference != null && this.SelectedConference.Conference != EGameClubConference.NotSet)
			{
				TableControlModel = new LeagueScreen_TableControlModel(GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(this.SelectedLeague, this.SelectedConference.Conference, this.SelectedSeason.Year), false, false, false, false, false), playoffCount, 0, 0);
			}
			else
			{
				TableControlModel = new LeagueScreen_TableControlModel(statisticsList, playoffCount, playoutCount, relegationCount);
			}

			FixturesControlModel = new LeagueScreen_FixturesControlModel(matchList);

			// The playoff model always gets statistics for the whole league, whatever conference
			// or division is chosen.
			PlayoffControlModel = new LeagueScreen_PlayoffControlModel(this.SelectedLeague, GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(this.SelectedLeague, this.SelectedSeason.Year), false, false, false, false, false));

			HistoryControlModel = new LeagueScreen_HistoryControlModel(pair, this.SelectedLeague);

			// Only these three relegation kinds fill the playout model; otherwise an empty model
			// is set, so the property is never left with a previous league's data.
			if (pair?.Relegation == EGameLeagueRelegation.P11_W2 || pair?.Relegation == EGameLeagueRelegation.P11_W3 || pair?.Relegation == EGameLeagueRelegation.P11_W4)
				PlayoutControlModel = new LeagueScreen_PlayoutControlModel(pair, this.SelectedSeason.Year);
			else
				PlayoutControlModel = new LeagueScreen_PlayoutControlModel();

			// Likewise, the playout table is filled only for P22_T and is otherwise replaced with
			// an empty model.
			if (pair?.Relegation == EGameLeagueRelegation.P22_T)
				PlayoutTableControlModel = new LeagueScreen_PlayoutTableControlModel(pair, this.SelectedSeason.Year);
			else
				PlayoutTableControlModel = new LeagueScreen_PlayoutTableControlModel();

			// Releases the lock so that later user picks can trigger refreshes again.
			UnlockRefresh();
		}
		#endregion
	}
}
