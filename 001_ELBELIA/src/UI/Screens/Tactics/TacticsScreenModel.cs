/*
 * Builds the view model for the tactics screen: four regular formation slots, three special
 * formations, a list of recent matches and a menu, all chosen by one screen mode. The constructor
 * stores the mode and calls InitializeModel. InitializeModel gives each child either a full model
 * tied to this screen or an empty one from a parameterless constructor, depending on the mode.
 * Slots 1 to 4 each have a basic view plus tactics and time editors, and the slot number is passed
 * to the full constructors. It reads the user's club matches and league statistics for the current
 * season through GameDatabaseService and hands both to the matches panel.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;
using System.Linq;

namespace ELBELIA.UI
{
    public class TacticsScreenModel : BaseModel
    {
        private ETacticsScreenMode _screenMode;
        private ToolbarModel _toolbarModel;
        private UserBannerModel _bannerModel;
        /// <summary>
        /// Slot 1 models. The second, third and fourth slots repeat this trio, and the full
        /// constructors receive 1, 2, 3 or 4 as the slot number.
        /// </summary>
        private TacticsScreen_BasicFormationControlModel _firstFormationControlModel;
        private TacticsScreen_SetFormationTacticsControlModel _firstSetFormationTacticsControlModel;
        private TacticsScreen_SetFormationTimeControlModel _firstSetFormationTimeControlModel;
        private TacticsScreen_BasicFormationControlModel _secondFormationControlModel;
        private TacticsScreen_SetFormationTacticsControlModel _secondSetFormationTacticsControlModel;
        private TacticsScreen_SetFormationTimeControlModel _secondSetFormationTimeControlModel;
        private TacticsScreen_BasicFormationControlModel _thirdFormationControlModel;
        private TacticsScreen_SetFormationTacticsControlModel _thirdSetFormationTacticsControlModel;
        private TacticsScreen_SetFormationTimeControlModel _thirdSetFormationTimeControlModel;
        private TacticsScreen_BasicFormationControlModel _fourthFormationControlModel;
        private TacticsScreen_SetFormationTacticsControlModel _fourthSetFormationTacticsControlModel;
        private TacticsScreen_SetFormationTimeControlModel _fourthSetFormationTimeControlModel;
        /// <summary>
        /// Power-play, penalty-kill and shoot-out models. They are the only ones built in full in
        /// SpecialFormationsInfo mode.
        /// </summary>
        private TacticsScreen_PowerPlayFormationControlModel _ppFormationControlModel;
        private TacticsScreen_PenaltyKillFormationControlModel _pkFormationControlModel;
        private TacticsScreen_ShootOutFormationControlModel _soFormationControlModel;
        private TacticsScreen_MatchesControlModel _matchesControlModel;
        private TacticsScreen_MenuControlModel _menuControlModel;
        #region Properties



        /// <summary>
        /// Read by every branch in InitializeModel and passed on to the menu model.
        /// </summary>
        public ETacticsScreenMode ScreenMode { get { return _screenMode; } set { SetField(ref _screenMode, value); } }

        public ToolbarModel ToolbarModel { get { return _toolbarModel; } set { SetField(ref _toolbarModel, value); } }

        public UserBannerModel BannerModel { get { return _bannerModel; } set { SetField(ref _bannerModel, value); } }

        public TacticsScreen_BasicFormationControlModel FirstFormationControlModel { get { return _firstFormationControlModel; } set { SetField(ref _firstFormationControlModel, value); } }
        public TacticsScreen_SetFormationTacticsControlModel FirstSetFormationTacticsControlModel { get { return _firstSetFormationTacticsControlModel; } set { SetField(ref _firstSetFormationTacticsControlModel, value); } }
        public TacticsScreen_SetFormationTimeControlModel FirstSetFormationTimeControlModel { get { return _firstSetFormationTimeControlModel; } set { SetField(ref _firstSetFormationTimeControlModel, value); } }
        public TacticsScreen_BasicFormationControlModel SecondFormationControlModel { get { return _secondFormationControlModel; } set { SetField(ref _secondFormationControlModel, value); } }
        public TacticsScreen_SetFormationTacticsControlModel SecondSetFormationTacticsControlModel { get { return _secondSetFormationTacticsControlModel; } set { SetField(ref _secondSetFormationTacticsControlModel, value); } }
        public TacticsScreen_SetFormationTimeControlModel SecondSetFormationTimeControlModel { get { return _secondSetFormationTimeControlModel; } set { SetField(ref _secondSetFormationTimeControlModel, value); } }
        public TacticsScreen_BasicFormationControlModel ThirdFormationControlModel { get { return _thirdFormationControlModel; } set { SetField(ref _thirdFormationControlModel, value); } }
        public TacticsScreen_SetFormationTacticsControlModel ThirdSetFormationTacticsControlModel { get { return _thirdSetFormationTacticsControlModel; } set { SetField(ref _thirdSetFormationTacticsControlModel, value); } }
        public TacticsScreen_SetFormationTimeControlModel ThirdSetFormationTimeControlModel { get { return _thirdSetFormationTimeControlModel; } set { SetField(ref _thirdSetFormationTimeControlModel, value); } }
        public TacticsScreen_BasicFormationControlModel FourthFormationControlModel { get { return _fourthFormationControlModel; } set { SetField(ref _fourthFormationControlModel, value); } }
        public TacticsScreen_SetFormationTacticsControlModel FourthSetFormationTacticsControlModel { get { return _fourthSetFormationTacticsControlModel; } set { SetField(ref _fourthSetFormationTacticsControlModel, value); } }
        public TacticsScreen_SetFormationTimeControlModel FourthSetFormationTimeControlModel { get { return _fourthSetFormationTimeControlModel; } set { SetField(ref _fourthSetFormationTimeControlModel, value); } }
        public TacticsScreen_PowerPlayFormationControlModel PPFormationControlModel { get { return _ppFormationControlModel; } set { SetField(ref _ppFormationControlModel, value); } }
        public TacticsScreen_PenaltyKillFormationControlModel PKFormationControlModel { get { return _pkFormationControlModel; } set { SetField(ref _pkFormationControlModel, value); } }
        public TacticsScreen_ShootOutFormationControlModel SOFormationControlModel { get { return _soFormationControlModel; } set { SetField(ref _soFormationControlModel, value); } }

        public TacticsScreen_MatchesControlModel MatchesControlModel { get { return _matchesControlModel; } set { SetField(ref _matchesControlModel, value); } }

        public TacticsScreen_MenuControlModel MenuControlModel { get { return _menuControlModel; } set { SetField(ref _menuControlModel, value); } }

        #endregion



        #region Constructors

        /// <summary>
        /// Stores the mode before calling InitializeModel, because every child choice depends on
        /// it.
        /// </summary>
        public TacticsScreenModel(ETacticsScreenMode screenMode)
        {
            ScreenMode = screenMode;

            InitializeModel();
        }


        #endregion



        #region Methods

        /// <summary>
        /// Replaces every child model from ScreenMode. A call made while the initialization lock is
        /// held returns at once.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;


            LockInitialization();

            // Toolbar
            // BannerControlModel

            ToolbarModel = new ToolbarModel();

            BannerModel = new UserBannerModel();
            // Set after the banner is constructed, so it overrides the button's initial state from
            // UserBannerModel.
            BannerModel.TacticsButtonModel.IsEnabled = false;

            // A slot's basic view is full unless the mode is SpecialFormationsInfo or one of that
            // slot's own editors is open. For example, SetFirstFormationTime leaves slot 1's basic
            // view empty while slots 2 to 4 stay full.
            FirstFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo && ScreenMode != ETacticsScreenMode.SetFirstFormationTactics && ScreenMode != ETacticsScreenMode.SetFirstFormationTime) 
                ? new TacticsScreen_BasicFormationControlModel(this, 1) 
                : new TacticsScreen_BasicFormationControlModel();
            // Each editor is full only when the mode names both its slot and its kind, so at most
            // one of the eight editors is full. For example, SetFirstFormationTactics fills this
            // model and leaves both time and tactics editors for every other slot empty.
            FirstSetFormationTacticsControlModel = ScreenMode == ETacticsScreenMode.SetFirstFormationTactics
                ? new TacticsScreen_SetFormationTacticsControlModel(this, 1)
                : new TacticsScreen_SetFormationTacticsControlModel();
            FirstSetFormationTimeControlModel = ScreenMode == ETacticsScreenMode.SetFirstFormationTime
                ? new TacticsScreen_SetFormationTimeControlModel(this, 1)
                : new TacticsScreen_SetFormationTimeControlModel();

            // Same rule as slot 1, keyed to the second slot's tactics and time modes.
            SecondFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo && ScreenMode != ETacticsScreenMode.SetSecondFormationTactics && ScreenMode != ETacticsScreenMode.SetSecondFormationTime)
                ? new TacticsScreen_BasicFormationControlModel(this, 2) 
                : new TacticsScreen_BasicFormationControlModel();
            SecondSetFormationTacticsControlModel = ScreenMode == ETacticsScreenMode.SetSecondFormationTactics
                ? new TacticsScreen_SetFormationTacticsControlModel(this, 2) 
                : new TacticsScreen_SetFormationTacticsControlModel();
            SecondSetFormationTimeControlModel = ScreenMode == ETacticsScreenMode.SetSecondFormationTime 
                ? new TacticsScreen_SetFormationTimeControlModel(this, 2) 
                : new TacticsScreen_SetFormationTimeControlModel();

            // Same rule, keyed to the third slot.
            ThirdFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo && ScreenMode != ETacticsScreenMode.SetThirdFormationTactics && ScreenMode != ETacticsScreenMode.SetThirdFormationTime)
                ? new TacticsScreen_BasicFormationControlModel(this, 3)
                : new TacticsScreen_BasicFormationControlModel();
            ThirdSetFormationTacticsControlModel = ScreenMode == ETacticsScreenMode.SetThirdFormationTactics
                ? new TacticsScreen_SetFormationTacticsControlModel(this, 3)
                : new TacticsScreen_SetFormationTacticsControlModel();
            ThirdSetFormationTimeControlModel = ScreenMode == ETacticsScreenMode.SetThirdFormationTime
                ? new TacticsScreen_SetFormationTimeControlModel(this, 3)
                : new TacticsScreen_SetFormationTimeControlModel();

            // Same rule, keyed to the fourth slot. In a mode none of these conditions name, all
            // four basic views are full and all eight editors are empty.
            FourthFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo && ScreenMode != ETacticsScreenMode.SetFourthFormationTactics && ScreenMode != ETacticsScreenMode.SetFourthFormationTime)
                ? new TacticsScreen_BasicFormationControlModel(this, 4)
                : new TacticsScreen_BasicFormationControlModel();
            FourthSetFormationTacticsControlModel = ScreenMode == ETacticsScreenMode.SetFourthFormationTactics
                ? new TacticsScreen_SetFormationTacticsControlModel(this, 4)
                : new TacticsScreen_SetFormationTacticsControlModel();
            FourthSetFormationTimeControlModel = ScreenMode == ETacticsScreenMode.SetFourthFormationTime
                ? new TacticsScreen_SetFormationTimeControlModel(this, 4)
                : new TacticsScreen_SetFormationTimeControlModel();

            // The test is the reverse of the one on the basic views: the special formations are
            // full only in SpecialFormationsInfo. That is the one mode where all four basic views
            // are empty, so the basic and special views are never full together.
            PPFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo ? new TacticsScreen_PowerPlayFormationControlModel() : new TacticsScreen_PowerPlayFormationControlModel(this));
            PKFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo ? new TacticsScreen_PenaltyKillFormationControlModel() : new TacticsScreen_PenaltyKillFormationControlModel(this));
            SOFormationControlModel = (ScreenMode != ETacticsScreenMode.SpecialFormationsInfo ? new TacticsScreen_ShootOutFormationControlModel() : new TacticsScreen_ShootOutFormationControlModel(this));

            // Takes the first ten matches in the order GetClubMatchList returns them; a shorter
            // list is kept whole. ToList runs the query here, before the panel is built.
            var matches = GameDatabaseService.GetClubMatchList(GameDatabaseService.User.Club, GameDatabaseService.Constants.CurrentSeasonYear, false).Take(10).ToList();
            // Statistics cover the league of the user's club for the current season and are passed
            // through OrderStatistics before the panel receives them.
            var statistics = GameClubStatisticsService.OrderStatistics(GameDatabaseService.GetClubStatisticsList(GameDatabaseService.User.Club.League, GameDatabaseService.Constants.CurrentSeasonYear), false, false, false, false, false);

            // Built in every mode, unlike the formation models.
            MatchesControlModel = new TacticsScreen_MatchesControlModel(matches, statistics);

            // Receives this model and the mode so the menu can reflect which view is active.
            MenuControlModel = new TacticsScreen_MenuControlModel(this, ScreenMode);


            // Reached only when every step above completes. An exception thrown earlier leaves
            // this call unmade.
            UnlockInitialization();
        }

        #endregion
    }
}
