/*
 * Per-row view model for a player list on the team screen, built from a GamePlayer plus a screen
 * mode that picks which columns show and how rows are dimmed or highlighted. InitializeModel turns
 * the player's data into display strings, brushes, visibilities and logo models, and RefreshModel
 * recomputes only the PP/PK/SO toggle visibilities from the owning list's PlayerList. In the
 * active user-club roster, the formation selector and the PP/PK/SO toggles write straight back to
 * the GamePlayer, then reinitialize the owning TeamScreenModel's toolbar, banner and formation
 * check and refresh the list or every row. Both passes skip while their BaseModel lock flag is
 * set. Click handlers navigate through GameScreenService or run a manual draft.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using static ELBELIA.RT.Extensions;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
	public class TeamScreen_PlayersControl_ItemControlModel : BaseModel
	{
		/// <summary>
		/// Owning screen model, shared by every row; setters and RefreshModel reach the toolbar,
		/// banner, formation check and player list through it.
		/// </summary>
		private TeamScreenModel _teamScreenModel;
		private Thickness _margin;
		private ETeamScreenMode _screenMode;
		private int _index;
		/// <summary>
		/// When true, the roster modes push the row down with a 20-unit top margin to start a
		/// visual group.
		/// </summary>
		private bool _newGroup;
		/// <summary>
		/// Only set by the overload that takes a club; RosterClub mode compares the player's
		/// current club against its Id.
		/// </summary>
		private GameClub _club;
		private GamePlayer _player;
		private SmartCollection<GamePlayerFormationIndexWithText> _formationIndexCollection;
        private Visibility _formationBasicControlsVisibility;
        private Visibility _formationPPControlsVisibility;
        private Visibility _formationPKControlsVisibility;
        private Visibility _formationSOControlsVisibility;
        private Visibility _clubVisibility;
        private Visibility _draftClubVisibility;
		private ButtonModel _draftButtonModel;
		/// <summary>
		/// Holds the selection shown in the formation picker; its setter stores into this field
		/// only in the cases described on the property.
		/// </summary>
		private GamePlayerFormationIndexWithText _selectedFormationIndex;
        private bool _isAvailableForPP;
        private bool _isAvailableForPK;
        private bool _isAvailableForSO;
        private String _playerId;
        private SolidColorBrush _playerQualityBackgroundBrush;
        private String _playerPosition;
        private String _playerPositionShort;
        private String _playerSurnameAndName;
        private String _playerAge;
        private LogoWithTextControlModel _nationControlModel;
        private String _playerForm;
        private String _playerCondition;
        private SolidColorBrush _playerConditionForegroundBrush;
        private SolidColorBrush _playerConditionBackgroundBrush;
        private String _playerQuality;
        private Visibility _playerMentalityVisibility;
        private Uri _playerMentalityImageUri;
        private Visibility _playerFormAttributeVisibility;
        private Uri _playerFormAttributeImageUri;
        private String _playerFormAttributeTooltip;
        private String _playerValue;
        private LogoWithTextControlModel _clubControlModel;
        private String _otherClubInfo;
        private String _contractYears;
        private String _contractWage;
        private SolidColorBrush _contractBrush;
        private String _firstStatisticsValue;
        private String _secondStatisticsValue;
        private String _thirdStatisticsValue;
        private String _fourthStatisticsValue;
        private LogoWithTextControlModel _draftRightsClubControlModel;
        private String _beforeDraftScore;
        private String _draftInfo;
        /// <summary>
        /// 1 for normal rows and 0.66 for dimmed ones; copied onto the club and nation logo models
        /// at the end of InitializeModel.
        /// </summary>
        private double _controlsOpacity;
        private SolidColorBrush _backgroundBrush;

		public TeamScreenModel TeamScreenModel
		{
			get { return _teamScreenModel; }
			set { SetField(ref _teamScreenModel, value, nameof(TeamScreenModel)); }
		}


		public Thickness Margin
		{
			get { return _margin; }
			set { SetField(ref _margin, value, nameof(Margin)); }
		}
		
		public ETeamScreenMode ScreenMode
		{
            get { return _screenMode; }
			set { SetField(ref _screenMode, value, nameof(ScreenMode)); }
		}

		public int Index
		{
			get { return _index; }
			set { SetField(ref _index, value, nameof(Index)); }
        }

		public bool NewGroup
		{
			get { return _newGroup; }
			set { SetField(ref _newGroup, value, nameof(NewGroup)); }
		}

		public GameClub Club
		{
			get { return _club; }
			set { SetField(ref _club, value, nameof(Club)); }
		}

		public GamePlayer Player
		{
			get { return _player; }
			set { SetField(ref _player, value, nameof(Player)); }
		}


		public SmartCollection<GamePlayerFormationIndexWithText> FormationIndexCollection
		{
			get { return _formationIndexCollection; }
			set { SetField(ref _formationIndexCollection, value, nameof(FormationIndexCollection)); }
		}
		
        public Visibility FormationBasicControlsVisibility
        {
            get { return _formationBasicControlsVisibility; }
            set { SetField(ref _formationBasicControlsVisibility, value, nameof(FormationBasicControlsVisibility)); }
        }

        public Visibility FormationPPControlsVisibility
        {
            get { return _formationPPControlsVisibility; }
            set { SetField(ref _formationPPControlsVisibility, value, nameof(FormationPPControlsVisibility)); }
        }

        public Visibility FormationPKControlsVisibility
        {
            get { return _formationPKControlsVisibility; }
            set { SetField(ref _formationPKControlsVisibility, value, nameof(FormationPKControlsVisibility)); }
        }

        public Visibility FormationSOControlsVisibility
        {
            get { return _formationSOControlsVisibility; }
            set { SetField(ref _formationSOControlsVisibility, value, nameof(FormationSOControlsVisibility)); }
        }

        public Visibility ClubVisibility
        {
            get { return _clubVisibility; }
            set { SetField(ref _clubVisibility, value, nameof(ClubVisibility)); }
        }

        public Visibility DraftClubVisibility
        {
            get { return _draftClubVisibility; }
            set { SetField(ref _draftClubVisibility, value, nameof(DraftClubVisibility)); }
        }


		public ButtonModel DraftButtonModel
		{
			get { return _draftButtonModel; }
			set { SetField(ref _draftButtonModel, value, nameof(DraftButtonModel)); }
		}


		/// <summary>
		/// Formation picker selection. Stored without side effects while PlayerId is null (as in
		/// the first InitializeModel pass, because PlayerId is assigned later), when value is null,
		/// or when it is already the current value. Otherwise the choice goes to the GamePlayer and
		/// the screen is rebuilt, and this field is left unchanged.
		/// </summary>
		public GamePlayerFormationIndexWithText SelectedFormationIndex
		{
			get 
			{ 
				return _selectedFormationIndex; 
			}
			set 
			{
                // PlayerId stands in for "first initialization finished": before it is set,
                // assignments made by InitializeModel must not write to the player or trigger
                // screen-wide refreshes.
                if (PlayerId != null && value != null && _selectedFormationIndex != value)
                {
                    // The chosen entry's Index becomes the player's ClubFormationIndex, the value
                    // InitializeModel and RefreshModel later test with "> 0".
                    Player.ClubFormationIndex = value.Index;
                    // Index 0 takes the player out of every formation line: special-team flags are
                    // cleared, and squad membership follows whether the user club's match today is
                    // in progress (in progress gives true, otherwise false).
                    if (value.Index == 0)
                    {
                        Player.ClubIsInMatchSquad = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
                        Player.ClubIsAvailableForPP = false;
                        Player.ClubIsAvailableForPK = false;
                        Player.ClubIsAvailableForSO = false;
                    }
                    else
                        Player.ClubIsInMatchSquad = true;
                    // The toolbar, banner and formation check read player formation data, so they
                    // are rebuilt after each change; the roster button is disabled again after the
                    // banner is rebuilt.
                    TeamScreenModel.ToolbarModel.InitializeModel();
                    TeamScreenModel.BannerModel.InitializeModel();
                    TeamScreenModel.BannerModel.RosterButtonModel.IsEnabled = false;
                    TeamScreenModel.UserFormationsCheckControlModel.InitializeModel();
                    // Refreshes the whole list so other rows reflect the new formation assignment.
                    TeamScreenModel.PlayersControlModel.RefreshModel();
                }
                else
				    SetField(ref _selectedFormationIndex, value, nameof(SelectedFormationIndex));
			}
		}

        /// <summary>
        /// Power-play availability toggle. The field is always stored first; the player and the
        /// screen are updated only after initialization (PlayerId set) and only if the player's
        /// flag actually differs, so InitializeModel copying Player.ClubIsAvailableForPP back in
        /// causes no refresh.
        /// </summary>
        public Boolean IsAvailableForPP
        {
            get { return _isAvailableForPP; }
            set
            {
                SetField(ref _isAvailableForPP, value, nameof(IsAvailableForPP));

                if (PlayerId != null && Player.ClubIsAvailableForPP != value)
                {
                    Player.ClubIsAvailableForPP = value;
                    TeamScreenModel.ToolbarModel.InitializeModel();
                    TeamScreenModel.BannerModel.InitializeModel();
                    TeamScreenModel.BannerModel.RosterButtonModel.IsEnabled = false;
                    TeamScreenModel.UserFormationsCheckControlModel.InitializeModel();
                    // Every row is refreshed, because one player's flag can change the PP toggle
                    // visibility computed for the others; ToList snapshots the collection before
                    // iterating.
                    TeamScreenModel.PlayersControlModel.ItemControlModelCollection.ToList().ForEach(x => x.RefreshModel());
                }
            }
        }
        
        /// <summary>
        /// Penalty-kill counterpart of IsAvailableForPP, with the same store-then-write-back order
        /// and guards.
        /// </summary>
        public Boolean IsAvailableForPK
        {
            get { return _isAvailableForPK; }
            set
            {
                SetField(ref _isAvailableForPK, value, nameof(IsAvailableForPK));

                if (PlayerId != null && Player.ClubIsAvailableForPK != value)
                {
                    Player.ClubIsAvailableForPK = value;
                    TeamScreenModel.ToolbarModel.InitializeModel();
                    TeamScreenModel.BannerModel.InitializeModel();
                    TeamScreenModel.BannerModel.RosterButtonModel.IsEnabled = false;
                    TeamScreenModel.UserFormationsCheckControlModel.InitializeModel();
                    TeamScreenModel.PlayersControlModel.ItemControlModelCollection.ToList().ForEach(x => x.RefreshModel());
                }
            }
        }

        /// <summary>
        /// Shootout counterpart of IsAvailableForPP, with the same store-then-write-back order and
        /// guards.
        /// </summary>
        public Boolean IsAvailableForSO
        {
            get { return _isAvailableForSO; }
            set
            {
                SetField(ref _isAvailableForSO, value, nameof(IsAvailableForSO));

                if (PlayerId != null && Player.ClubIsAvailableForSO != value)
                {
                    Player.ClubIsAvailableForSO = value;
                    TeamScreenModel.ToolbarModel.InitializeModel();
                    TeamScreenModel.BannerModel.InitializeModel();
                    TeamScreenModel.BannerModel.RosterButtonModel.IsEnabled = false;
                    TeamScreenModel.UserFormationsCheckControlModel.InitializeModel();
                    TeamScreenModel.PlayersControlModel.ItemControlModelCollection.ToList().ForEach(x => x.RefreshModel());
                }
            }
        }
        
		/// <summary>
		/// Copied from Player.Id near the end of InitializeModel; used as the navigation key for
		/// the player screen and as the initialized marker in the setters above.
		/// </summary>
		public String PlayerId
		{
			get { return _playerId; }
			set { SetField(ref _playerId, value, nameof(PlayerId)); }
		}

		public SolidColorBrush PlayerQualityBackgroundBrush
		{
			get { return _playerQualityBackgroundBrush; }
			set { SetField(ref _playerQualityBackgroundBrush, value, nameof(PlayerQualityBackgroundBrush)); }
		}

		public String PlayerPosition
		{
			get { return _playerPosition; }
			set { SetField(ref _playerPosition, value, nameof(PlayerPosition)); }
		}

		public String PlayerPositionShort
		{
			get { return _playerPositionShort; }
			set { SetField(ref _playerPositionShort, value, nameof(PlayerPositionShort)); }
		}

		public String PlayerSurnameAndName
		{
			get { return _playerSurnameAndName; }
			set { SetField(ref _playerSurnameAndName, value, nameof(PlayerSurnameAndName)); }
		}

		public String PlayerAge
		{
			get { return _playerAge; }
			set { SetField(ref _playerAge, value, nameof(PlayerAge)); }
		}

		public LogoWithTextControlModel NationControlModel
		{
			get { return _nationControlModel; }
			set { SetField(ref _nationControlModel, value, nameof(NationControlModel)); }
		}

		public String PlayerForm
		{
			get { return _playerForm; }
			set { SetField(ref _playerForm, value, nameof(PlayerForm)); }
		}

		public String PlayerCondition
		{
			get { return _playerCondition; }
			set { SetField(ref _playerCondition, value, nameof(PlayerCondition)); }
		}

		public SolidColorBrush PlayerConditionForegroundBrush
		{
			get { return _playerConditionForegroundBrush; }
			set { SetField(ref _playerConditionForegroundBrush, value, nameof(PlayerConditionForegroundBrush)); }
		}

		public SolidColorBrush PlayerConditionBackgroundBrush
		{
			get { return _playerConditionBackgroundBrush; }
			set { SetField(ref _playerConditionBackgroundBrush, value, nameof(PlayerConditionBackgroundBrush)); }
		}

		public String PlayerQuality
		{
			get { return _playerQuality; }
			set { SetField(ref _playerQuality, value, nameof(PlayerQuality)); }
		}

		public Visibility PlayerMentalityVisibility
		{
			get { return _playerMentalityVisibility; }
			set { SetField(ref _playerMentalityVisibility, value, nameof(PlayerMentalityVisibility)); }
		}

		public Uri PlayerMentalityImageUri
		{
			get { return _playerMentalityImageUri; }
			set { SetField(ref _playerMentalityImageUri, value, nameof(PlayerMentalityImageUri)); }
		}

		public Visibility PlayerFormAttributeVisibility
		{
			get { return _playerFormAttributeVisibility; }
			set { SetField(ref _playerFormAttributeVisibility, value, nameof(PlayerFormAttributeVisibility)); }
		}

		public Uri PlayerFormAttributeImageUri
		{
			get { return _playerFormAttributeImageUri; }
			set { SetField(ref _playerFormAttributeImageUri, value, nameof(PlayerFormAttributeImageUri)); }
		}

		public String PlayerFormAttributeTooltip
		{
			get { return _playerFormAttributeTooltip; }
			set { SetField(ref _playerFormAttributeTooltip, value, nameof(PlayerFormAttributeTooltip)); }
		}

		public String PlayerValue
		{
			get { return _playerValue; }
			set { SetField(ref _playerValue, value, nameof(PlayerValue)); }
		}

		public LogoWithTextControlModel ClubControlModel
		{
			get { return _clubControlModel; }
			set { SetField(ref _clubControlModel, value, nameof(ClubControlModel)); }
		}

		public String OtherClubInfo
		{
			get { return _otherClubInfo; }
			set { SetField(ref _otherClubInfo, value, nameof(OtherClubInfo)); }
		}

		public String ContractYears
		{
			get { return _contractYears; }
			set { SetField(ref _contractYears, value, nameof(ContractYears)); }
		}

		public String ContractWage
		{
			get { return _contractWage; }
			set { SetField(ref _contractWage, value, nameof(ContractWage)); }
		}

		public SolidColorBrush ContractBrush
		{
			get { return _contractBrush; }
			set { SetField(ref _contractBrush, value, nameof(ContractBrush)); }
		}

		public String FirstStatisticsValue
		{
			get { return _firstStatisticsValue; }
			set { SetField(ref _firstStatisticsValue, value, nameof(FirstStatisticsValue)); }
		}

		public String SecondStatisticsValue
		{
			get { return _secondStatisticsValue; }
			set { SetField(ref _secondStatisticsValue, value, nameof(SecondStatisticsValue)); }
		}

		public String ThirdStatisticsValue
		{
			get { return _thirdStatisticsValue; }
			set { SetField(ref _thirdStatisticsValue, value, nameof(ThirdStatisticsValue)); }
		}

		public String FourthStatisticsValue
		{
			get { return _fourthStatisticsValue; }
			set { SetField(ref _fourthStatisticsValue, value, nameof(FourthStatisticsValue)); }
		}


		public LogoWithTextControlModel DraftRightsClubControlModel
		{
			get { return _draftRightsClubControlModel; }
			set { SetField(ref _draftRightsClubControlModel, value, nameof(DraftRightsClubControlModel)); }
		}

		public String DraftInfo
		{
			get { return _draftInfo; }
			set { SetField(ref _draftInfo, value, nameof(DraftInfo)); }
		}

		public String BeforeDraftScore
		{
			get { return _beforeDraftScore; }
			set { SetField(ref _beforeDraftScore, value, nameof(BeforeDraftScore)); }
		}

		/// <summary>
		/// Opacity for the row's controls; the value also goes to the club and nation logo models.
		/// </summary>
		public Double ControlsOpacity
		{
			get { return _controlsOpacity; }
			set { SetField(ref _controlsOpacity, value, nameof(ControlsOpacity)); }
		}

        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value, nameof(BackgroundBrush)); }
        }


		/// <summary>
		/// Builds a row without a club context; Club stays null, so this overload suits modes that
		/// never read Club. The three visibility arguments are inputs that InitializeModel combines
		/// with player flags in the active roster mode.
		/// </summary>
		public TeamScreen_PlayersControl_ItemControlModel(TeamScreenModel teamScreenModel, ETeamScreenMode screenMode, int index, Boolean newGroup, GamePlayer player, SmartCollection<GamePlayerFormationIndexWithText> formationIndexCollection, Visibility formationPPControlsVisibility, Visibility formationPKControlsVisibility, Visibility formationSOControlsVisibility)
		{
			TeamScreenModel = teamScreenModel;
			// Opacity is inherited from BaseModel; the row itself starts fully opaque, while
			// dimming goes through ControlsOpacity.
			Opacity = 1;
			ScreenMode = screenMode;
			Index = index;
			NewGroup = newGroup;
			Player = player;
			FormationIndexCollection = formationIndexCollection;
            FormationPPControlsVisibility = formationPPControlsVisibility;
            FormationPKControlsVisibility = formationPKControlsVisibility;
            FormationSOControlsVisibility = formationSOControlsVisibility;

			// Must run after all fields above are set, since InitializeModel reads Player,
			// ScreenMode, Index, NewGroup, FormationIndexCollection and the passed visibilities.
			InitializeModel();
		}

		/// <summary>
		/// Same as the other constructor but also stores a club, which RosterClub mode needs for
		/// its Club.Id comparison.
		/// </summary>
		public TeamScreen_PlayersControl_ItemControlModel(TeamScreenModel teamScreenModel, ETeamScreenMode screenMode, int index, Boolean newGroup, GameClub club, GamePlayer player, SmartCollection<GamePlayerFormationIndexWithText> formationIndexCollection, Visibility formationPPControlsVisibility, Visibility formationPKControlsVisibility, Visibility formationSOControlsVisibility)
		{
			TeamScreenModel = teamScreenModel;
			Opacity = 1;
			ScreenMode = screenMode;
			Index = index;
			NewGroup = newGroup;
			Club = club;
			Player = player;
			FormationIndexCollection = formationIndexCollection;
            FormationPPControlsVisibility = formationPPControlsVisibility;
            FormationPKControlsVisibility = formationPKControlsVisibility;
            FormationSOControlsVisibility = formationSOControlsVisibility;

			InitializeModel();
		}

		/// <summary>
		/// Fills every display property from Player for the current ScreenMode. It first sets
		/// mode-specific opacity, margin and column visibilities, then player texts and brushes,
		/// club or league info, contract, current-season statistics and draft data. Last come the
		/// background brush and mode-specific overrides, and the final opacity is pushed to the
		/// logo models.
		/// </summary>
		public void InitializeModel()
		{
			// A pass already under way makes this call return at once; setters fired during the
			// pass cannot start a nested one.
			if (IsInitializationLocked) return;
			LockInitialization();

			// Read once so the active-roster branch uses a single consistent value for all its
			// visibility checks.
			Boolean isUserClubMatchForCurrentDate_InProgress = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
			if (ScreenMode == ETeamScreenMode.Search)
			{
				ControlsOpacity = 1;
				FormationBasicControlsVisibility = Visibility.Collapsed;
                ClubVisibility = Visibility.Visible;
				DraftClubVisibility = Visibility.Collapsed;
			}
			else if (ScreenMode == ETeamScreenMode.RosterUserClubActive)
			{
				// Players in the active user roster who belong to another club are dimmed to 0.66.
				ControlsOpacity = Player.CurrentClub.IsUserClub ? 1 : 0.66;
				Margin = NewGroup ? new Thickness(0, 20, 0, 0) : new Thickness();
                // Basic formation controls show when no user match is in progress, or when one is
                // and the player is in the match squad; e.g. match in progress and
                // ClubIsInMatchSquad false gives false.
                var isShowFormationBasicControls = !isUserClubMatchForCurrentDate_InProgress || (isUserClubMatchForCurrentDate_InProgress && Player.ClubIsInMatchSquad);
				FormationBasicControlsVisibility = (Player.CurrentClub.IsUserClub && isShowFormationBasicControls).ToVisibility();
				// PP toggle shows only for a user-club player in a formation line (index > 0) who
				// is either already PP-available or was passed in with a visible PP toggle, and
				// only when basic controls show. The passed-in visibility is read here before
				// being overwritten.
				FormationPPControlsVisibility = ((Player.CurrentClub.IsUserClub && Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForPP || FormationPPControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();
				FormationPKControlsVisibility = ((Player.CurrentClub.IsUserClub && Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForPK || FormationPKControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();
				FormationSOControlsVisibility = ((Player.CurrentClub.IsUserClub && Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForSO || FormationSOControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();
				ClubVisibility = (!Player.CurrentClub.IsUserClub).ToVisibility();
				DraftClubVisibility = Visibility.Collapsed;

				FormationIndexCollection = FormationIndexCollection;
				// First throws if the collection has no entry whose Index equals the player's
				// ClubFormationIndex, so the collection must cover every index a player can hold.
				SelectedFormationIndex = FormationIndexCollection.First(x => x.Index == Player.ClubFormationIndex);
				// These run while PlayerId is still null on the first pass, so they only store the
				// values without writing back or refreshing.
				IsAvailableForPP = Player.ClubIsAvailableForPP;
                IsAvailableForPK = Player.ClubIsAvailableForPK;
                IsAvailableForSO = Player.ClubIsAvailableForSO;
			}
			// Separate chain from the one above; each mode matches at most one branch across both
			// chains.
			if (ScreenMode == ETeamScreenMode.RosterUserClubPasive)
			{
				ControlsOpacity = 1;
				Margin = NewGroup ? new Thickness(0, 20, 0, 0) : new Thickness();
				FormationBasicControlsVisibility = Visibility.Collapsed;
				ClubVisibility = Visibility.Visible;
				DraftClubVisibility = Visibility.Collapsed;
			}
			else if (ScreenMode == ETeamScreenMode.RosterNation)
			{
				ControlsOpacity = 1;
				Margin = NewGroup ? new Thickness(0, 20, 0, 0) : new Thickness();
				FormationBasicControlsVisibility = Visibility.Collapsed;
				ClubVisibility = Visibility.Visible;
				DraftClubVisibility = Visibility.Collapsed;
			}
			else if (ScreenMode == ETeamScreenMode.RosterClub)
			{
				// In a club roster, players whose current club is not the viewed club are dimmed
				// to 0.66.
				ControlsOpacity = Player.CurrentClub.Id == Club.Id ? 1 : 0.66;
				Margin = NewGroup ? new Thickness(0, 20, 0, 0) : new Thickness();
				FormationBasicControlsVisibility = Visibility.Collapsed;
				ClubVisibility = Visibility.Visible;
				DraftClubVisibility = Visibility.Collapsed;
			}
			else if (ScreenMode == ETeamScreenMode.Draft)
			{
				ControlsOpacity = 1;
				FormationBasicControlsVisibility = Visibility.Collapsed;
				ClubVisibility = Visibility.Collapsed;
				DraftClubVisibility = Visibility.Visible;
			}

			// From here on the setters treat the row as initialized.
			PlayerId = Player.Id;
			PlayerQualityBackgroundBrush = Player.ToQualityBackgroundBrush();
			PlayerPosition = Player.ToLocalizedPosition();
			PlayerPositionShort = Player.ToLocalizedPositionShort();
			// In debug mode the potential is appended in parentheses; otherwise the name ends with
			// a trailing space.
			PlayerSurnameAndName = $"{Player.SurnameAndName} {(GameSettingsService.Debug ? $"({Player.ToPotentialString()})" : "")}";
			PlayerAge = $"{Player.Age}";
			PlayerForm = Player.ToFormString();
			PlayerCondition = Player.ToConditionString();
			PlayerConditionForegroundBrush = Player.ToConditionForegroundBrush();
			PlayerConditionBackgroundBrush = Player.ToConditionBackgroundBrush();
			// Passive user-club players show their potential instead of their visible quality.
			PlayerQuality = Player.Type != EGamePlayer.PassiveUserClub ? Player.ToVisibleQualityString() : Player.ToPotentialString();
			PlayerMentalityImageUri = Player.ToMentalityImageUri();
			PlayerMentalityVisibility = (PlayerMentalityImageUri != null).ToVisibility();
			PlayerFormAttributeImageUri = Player.ToFormAttributeImageUri();
			PlayerFormAttributeTooltip = Player.ToFormAttributeTooltip();
			PlayerFormAttributeVisibility = (PlayerFormAttributeImageUri != null).ToVisibility();
			// Market value is shown only for active players; all others get "-".
			PlayerValue = Player.Type == EGamePlayer.Active ? Player.CurrentValue.ToMoneyString() : "-";
			NationControlModel = new LogoWithTextControlModel(Player.Nation, "", true, false, 1);

			if (Player.Type == EGamePlayer.Active)
			{
				// The club logo appears only with a running contract and a visible club column;
				// otherwise an empty logo model keeps ClubControlModel non-null for the opacity
				// assignment at the end.
				ClubControlModel = !Player.IsContractExpired && ClubVisibility == Visibility.Visible ? new LogoWithTextControlModel(Player.CurrentClub, "", false, false, 1) : new LogoWithTextControlModel();
				// With the club column collapsed, OtherClubInfo is not assigned on this path.
				if (ClubVisibility == Visibility.Visible)
					OtherClubInfo = !Player.IsContractExpired ? "" : $"({GameLanguageService.Get("free_player").ToLower()})";
			}
			else
			{
				if (Player.CurrentClub != null)
				{
					// Age decides first: 18 or younger gives u18, 19 or 20 gives u20; older
					// players get university if their club's league schedule is World, else lower
					// leagues. For example, age 22 in a non-World league gives lower_leagues.
					var leagueInfo = Player.Age <= 18 ? GameLanguageService.Get("u18") : Player.Age <= 20 ? GameLanguageService.Get("u20") : Player.CurrentClub.League.Schedule == EGameLeagueSchedule.World ? GameLanguageService.Get("university") : GameLanguageService.Get("lower_leagues");
					ClubControlModel = new LogoWithTextControlModel();
					OtherClubInfo = ClubVisibility == Visibility.Visible ? $"({leagueInfo.ToLower()})" : "";
				}
				else
				{
					// With no current club the label falls back to lower leagues.
					var leagueInfo = GameLanguageService.Get("lower_leagues");
					ClubControlModel = new LogoWithTextControlModel();
					OtherClubInfo = ClubVisibility == Visibility.Visible ? $"({leagueInfo.ToLower()})" : "";
				}
			}

			// Loaned players always show wage, years and contract brush.
			if (Player.LoanClub != null)
			{
				ContractWage = Player.ToContractWageString();
				ContractYears = Player.ToContractYearsString();
				ContractBrush = Player.ToContractBackgroundBrush();
			}
			else
			{
				// Without a loan, the contract fields are filled only when ContractYears is above
				// 0; an active player with a running contract gets the values, anyone else gets
				// blanks and a transparent brush. At 0 or below the fields are left as they were.
				if (Player.ContractYears > 0)
				{
					ContractWage = Player.Type == EGamePlayer.Active && !Player.IsContractExpired ? Player.ToContractWageString() : "";
					ContractYears = Player.Type == EGamePlayer.Active && !Player.IsContractExpired ? Player.ToContractYearsString() : "";
					ContractBrush = Player.Type == EGamePlayer.Active && !Player.IsContractExpired ? Player.ToContractBackgroundBrush() : Brushes.Transparent;
				}
			}

			// Statistics are looked up for the player's current club and the current season; null
			// means no record and yields dashes.
			var gamePlayerStatistics = GameDatabaseService.GetPlayerStatistics(Player, Player.CurrentClub, seasonYear: GameDatabaseService.Constants.CurrentSeasonYear);
			if(gamePlayerStatistics != null)
			{
				// The fourth column is games played for every position.
				FourthStatisticsValue = $"{gamePlayerStatistics.RaP_GP}";
				// Skaters show goals, assists and total points; goalies show goals against,
				// goals-against average and saves, in the same three columns.
				if (gamePlayerStatistics.Position != EGamePlayerPosition.G)
				{
					ThirdStatisticsValue = $"{gamePlayerStatistics.RaP_G}";
					SecondStatisticsValue = $"{gamePlayerStatistics.RaP_A}";
					FirstStatisticsValue = $"{gamePlayerStatistics.RaP_TP}";
				}
				else
				{
					ThirdStatisticsValue = $"{gamePlayerStatistics.RaP_GA}";
					SecondStatisticsValue = $"{gamePlayerStatistics.RaP_GAA.ToGAAString()}";
					FirstStatisticsValue = $"{gamePlayerStatistics.RaP_SVS.ToSVSString()}";
				}
			}
			else
			{
				FourthStatisticsValue = $"-";
				ThirdStatisticsValue = $"-";
				SecondStatisticsValue = $"-";
				FirstStatisticsValue = $"-";
			}

			// The draft-rights logo shows only for drafted players with the draft column visible;
			// otherwise an empty model is used.
			DraftRightsClubControlModel = Player.DraftClub != null && DraftClubVisibility == Visibility.Visible ? new LogoWithTextControlModel(Player.DraftClub, "", true, false, 1) : new LogoWithTextControlModel();
			DraftInfo = Player.ToDraftInfo();

			// The draft button shows only in Draft mode, for an undrafted player, when the user's
			// club is in a league flagged IsNHL, on draft day, and when the first pick of the
			// current season's pick list belongs to the user's club; an empty pick list gives
			// false through the null-conditional and ?? false.
			DraftButtonModel = new ButtonModel
			{
				Text = GameLanguageService.Get("do_draft"),
				DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
				LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
				Visibility = (ScreenMode == ETeamScreenMode.Draft && Player.DraftClub == null && GameDatabaseService.User.Club.League.IsNHL && GameDatabaseService.Constants.IsDraftDay && (GameDatabaseService.GetDraftPickList(GameDatabaseService.Constants.CurrentSeasonYear).FirstOrDefault()?.CurrentClub.IsUserClub ?? false)).ToVisibility()
			};




			// Injured players get a red background; other rows alternate by Index parity, e.g.
			// Index 4 gets the light brush and Index 3 the dark one.
			BackgroundBrush = Player.IsInjured ? ColorTheme.GetBrush("brush-widget-item-red-background-light") : (Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark"));

			if (ScreenMode == ETeamScreenMode.Draft)
			{
				// The pre-draft score shows with two decimals (7.5 becomes "7.50") only while the
				// player has no draft info.
				BeforeDraftScore = String.IsNullOrEmpty(DraftInfo) ? Player.DraftScore.ToString("F2") : "";
				// On draft day a player drafted by another club is dimmed to 0.66; the user's
				// picks, undrafted players and all players outside draft day stay at 1. This
				// overrides the 1 set in the mode chain above.
				ControlsOpacity = Player.DraftClub != null ? (Player.DraftClub.IsUserClub || !GameConstantsService.IsDraftDay() ? 1 : 0.66) : 1;
				// Rows for the user's own picks get the user background; all others keep the brush
				// chosen above.
				BackgroundBrush = Player.DraftClub != null ? (Player.DraftClub.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush) : BackgroundBrush;
			}
			else if (ScreenMode == ETeamScreenMode.RosterNation)
			{
				// In a nation roster, rows whose current or contract club is the user's club get
				// the user background; both clubs must be non-null for the highlight to apply.
				BackgroundBrush = Player.CurrentClub != null && Player.ContractClub != null ? (Player.CurrentClub.IsUserClub || Player.ContractClub.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : BackgroundBrush) : BackgroundBrush;
			}

			// Runs after the Draft-mode override so the logos pick up the final ControlsOpacity.
			ClubControlModel.Opacity = ControlsOpacity;
			NationControlModel.Opacity = ControlsOpacity;

			UnlockInitialization();
		}

		/// <summary>
		/// Recomputes only the PP/PK/SO toggle visibilities, under its own lock flag separate from
		/// the initialization lock. It is called on every row after a special-team change and on
		/// the list after a formation change.
		/// </summary>
		public void RefreshModel()
		{
			if (IsRefreshLocked) return;
			LockRefresh();

			Boolean isUserClubMatchForCurrentDate_InProgress = GameDatabaseService.IsUserClubMatchForCurrentDateInProgress();
			// The list model decides from the whole PlayerList whether this player's toggles
			// should show; these results are then used as inputs to the next three assignments.
			FormationPPControlsVisibility = TeamScreenModel.PlayersControlModel.GetFormationPPControlsVisibility(TeamScreenModel.PlayersControlModel.PlayerList, Player);
			FormationPKControlsVisibility = TeamScreenModel.PlayersControlModel.GetFormationPKControlsVisibility(TeamScreenModel.PlayersControlModel.PlayerList, Player);
            FormationSOControlsVisibility = TeamScreenModel.PlayersControlModel.GetFormationSOControlsVisibility(TeamScreenModel.PlayersControlModel.PlayerList, Player);

			// Same rule as in InitializeModel: no user match in progress, or the player is in the
			// match squad.
			var isShowFormationBasicControls = !isUserClubMatchForCurrentDate_InProgress || (isUserClubMatchForCurrentDate_InProgress && Player.ClubIsInMatchSquad);
			// A toggle stays visible only for a player in a formation line who is already
			// available or whom the list reported as visible, and only when basic controls show;
			// e.g. ClubFormationIndex 0 always collapses it.
			FormationPPControlsVisibility = ((Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForPP || FormationPPControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();
			FormationPKControlsVisibility = ((Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForPK || FormationPKControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();
			FormationSOControlsVisibility = ((Player.ClubFormationIndex > 0 && (Player.ClubIsAvailableForSO || FormationSOControlsVisibility == Visibility.Visible)) && isShowFormationBasicControls).ToVisibility();

			UnlockRefresh();
		}


		/// <summary>
		/// A left click opens the player screen in Info mode. Any other click in the active user
		/// roster toggles the formation: out of a line if in one, otherwise into the collection's
		/// second entry. Other modes ignore it.
		/// </summary>
		public void PlayerLinkClickAction(Boolean leftClick = true)
		{
			if (leftClick)
			{
				GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", PlayerId);
			}
			else
			{
				if (ScreenMode == ETeamScreenMode.RosterUserClubActive)
				{
					// A null selection makes the comparison false and takes the else branch.
					if (SelectedFormationIndex?.Index > 0)
					{
						// Assigning through the property sends the change to the player and
						// refreshes the screen, because PlayerId is set by now.
						SelectedFormationIndex = FormationIndexCollection.First();
					}
					else
					{
						// Needs at least two entries; with one or none the click does nothing.
						if (FormationIndexCollection.Count > 1)
						{
							SelectedFormationIndex = FormationIndexCollection[1];
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the team screen as a nation roster keyed by the player's nation Id.
		/// </summary>
		public void NationLinkClickAction()
		{
			GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterNation}", Player.Nation.Id);
		}

		/// <summary>
		/// Opens the team screen as a club roster keyed by the player's current club Id.
		/// </summary>
		public void ClubLinkClickAction()
		{
			GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", Player.CurrentClub.Id);
		}


		/// <summary>
		/// Runs the manual draft for this player, then reloads the team screen in Draft mode so
		/// every row is rebuilt with the new draft state.
		/// </summary>
		public void DraftButtonClickAction()
		{
			GameDraftService.ManualUserDraft(Player);
			GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.Draft}");
		}
	}
}
