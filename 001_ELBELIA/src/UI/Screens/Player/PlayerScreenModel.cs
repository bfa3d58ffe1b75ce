/*
 * Builds the view model for one player's screen by creating a child model for each panel from the
 * given GamePlayer and screen mode. The constructor stores the mode and player, then calls
 * InitializeModel, which may first drop the release and sell modes back to Info. It then creates
 * every child model. Only the panel that matches the final mode gets the player and the owning
 * screen model; the other action panels are built with their parameterless constructors. Database
 * reads through GameDatabaseService happen during initialization. The transfer history is read in
 * every mode, and the other lists are read only in the modes that show them.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;

namespace ELBELIA.UI
{
    public class PlayerScreenModel : BaseModel
    {
        /// <summary>
        /// Holds the requested mode, or Info once InitializeModel has downgraded a release or sell
        /// request. All mode checks after the downgrade read this value.
        /// </summary>
        private EPlayerScreenMode _screenMode;
        /// <summary>
        /// The player every child model is built from. InitializeModel dereferences it and its
        /// ContractClub in the release and sell modes, so it must be set before initialization
        /// runs.
        /// </summary>
        private RT.Database.Entities.GamePlayer _player;
        private ToolbarModel _toolbarModel;
        private UserBannerModel _bannerModel;
        private PlayerScreen_BasicInfoControlModel _basicInfoControlModel;
        private PlayerScreen_ContractInfoControlModel _contractInfoControlModel;
        private PlayerScreen_DraftInfoControlModel _draftInfoControlModel;
        private PlayerScreen_ActionsMenuControlModel _actionsMenuControlModel;
        private PlayerScreen_QualityChangesControlModel _qualityChangesControlModel;
        private PlayerScreen_RightsInfoControlModel _rightsInfoControlModel;
        private PlayerScreen_StatisticsTableControlModel _statisticsTableControlModel;
        private PlayerScreen_TransferHistoryTableControlModel _transferHistoryTableControlModel;
        private PlayerScreen_SignPlayerControlModel _signPlayerControlModel;
        private PlayerScreen_BuyPlayerControlModel _buyPlayerControlModel;
        private PlayerScreen_SellPlayerTableControlModel _sellPlayerTableControlModel;
        private PlayerScreen_LoanInPlayerControlModel _loanInPlayerControlModel;
        private PlayerScreen_LoanOutPlayerTableControlModel _loanOutPlayerTableControlModel;
        private PlayerScreen_RecallFromLoanControlModel _recallFromLoanControlModel;
        private PlayerScreen_ReleasePlayerControlModel _releasePlayerControlModel;
        #region Properties



        /// <summary>
        /// Written by both the constructor and InitializeModel through SetField. Child models
        /// receive its value as it stands after the downgrade check.
        /// </summary>
        public EPlayerScreenMode ScreenMode { get { return _screenMode; } set { SetField(ref _screenMode, value); } }

        public RT.Database.Entities.GamePlayer Player { get { return _player; } set { SetField(ref _player, value); } }

        public ToolbarModel ToolbarModel { get { return _toolbarModel; } set { SetField(ref _toolbarModel, value); } }

        public UserBannerModel BannerModel { get { return _bannerModel; } set { SetField(ref _bannerModel, value); } }

        public PlayerScreen_BasicInfoControlModel BasicInfoControlModel { get { return _basicInfoControlModel; } set { SetField(ref _basicInfoControlModel, value); } }

        public PlayerScreen_ContractInfoControlModel ContractInfoControlModel { get { return _contractInfoControlModel; } set { SetField(ref _contractInfoControlModel, value); } }

        public PlayerScreen_ActionsMenuControlModel ActionsMenuControlModel { get { return _actionsMenuControlModel; } set { SetField(ref _actionsMenuControlModel, value); } }

        public PlayerScreen_QualityChangesControlModel QualityChangesControlModel { get { return _qualityChangesControlModel; } set { SetField(ref _qualityChangesControlModel, value); } }

        public PlayerScreen_RightsInfoControlModel RightsInfoControlModel { get { return _rightsInfoControlModel; } set { SetField(ref _rightsInfoControlModel, value); } }

        public PlayerScreen_StatisticsTableControlModel StatisticsTableControlModel { get { return _statisticsTableControlModel; } set { SetField(ref _statisticsTableControlModel, value); } }

        public PlayerScreen_TransferHistoryTableControlModel TransferHistoryTableControlModel { get { return _transferHistoryTableControlModel; } set { SetField(ref _transferHistoryTableControlModel, value); } }

        public PlayerScreen_DraftInfoControlModel DraftInfoControlModel { get { return _draftInfoControlModel; } set { SetField(ref _draftInfoControlModel, value); } }

        public PlayerScreen_SignPlayerControlModel SignPlayerControlModel { get { return _signPlayerControlModel; } set { SetField(ref _signPlayerControlModel, value); } }

        public PlayerScreen_BuyPlayerControlModel BuyPlayerControlModel { get { return _buyPlayerControlModel; } set { SetField(ref _buyPlayerControlModel, value); } }

        public PlayerScreen_SellPlayerTableControlModel SellPlayerTableControlModel { get { return _sellPlayerTableControlModel; } set { SetField(ref _sellPlayerTableControlModel, value); } }

        public PlayerScreen_LoanInPlayerControlModel LoanInPlayerControlModel { get { return _loanInPlayerControlModel; } set { SetField(ref _loanInPlayerControlModel, value); } }

        public PlayerScreen_LoanOutPlayerTableControlModel LoanOutPlayerTableControlModel { get { return _loanOutPlayerTableControlModel; } set { SetField(ref _loanOutPlayerTableControlModel, value); } }

        public PlayerScreen_RecallFromLoanControlModel RecallFromLoanControlModel { get { return _recallFromLoanControlModel; } set { SetField(ref _recallFromLoanControlModel, value); } }

        public PlayerScreen_ReleasePlayerControlModel ReleasePlayerControlModel { get { return _releasePlayerControlModel; } set { SetField(ref _releasePlayerControlModel, value); } }

        #endregion



        #region Constructors

        /// <summary>
        /// Assigns ScreenMode and Player before calling InitializeModel, because initialization
        /// reads both. Swapping the order would build the children against a null player.
        /// </summary>
        public PlayerScreenModel(EPlayerScreenMode screenMode, RT.Database.Entities.GamePlayer player)
        {
            ScreenMode = screenMode;
            Player = player;

            InitializeModel();
        }


        #endregion



        #region Methods

        /// <summary>
        /// Rebuilds every child model from the current ScreenMode and Player, replacing any that
        /// already exist. A call made while the initialization lock is held returns without doing
        /// anything.
        /// </summary>
        public void InitializeModel()
        {
            // Re-entry guard. A call that arrives during an initialization already in progress
            // leaves the existing children untouched.
            if (IsInitializationLocked)
                return;


            LockInitialization();


            // Falls back to Info when a release or sell is asked for but the contract has expired
            // or the contract club is not the user's club. For example, SellPlayer with an expired
            // contract becomes Info, so the sell panel is built empty and the statistics panel is
            // built full. Both clauses test the same two conditions and differ only in the mode
            // they check.
            if ((ScreenMode == EPlayerScreenMode.ReleasePlayer && (Player.IsContractExpired || !Player.ContractClub.IsUserClub)) ||
                (ScreenMode == EPlayerScreenMode.SellPlayer && (Player.IsContractExpired || !Player.ContractClub.IsUserClub))
                )
                ScreenMode = EPlayerScreenMode.Info;

            // Toolbar
            // BannerControlModel
            // BasicInfoControlModel
            // ContractInfoControlMode
            // DraftInfoControlModel
            // ActionsMenuControlModel
            // TransferHistoryTableControlModel
            // StatisticsTableControlModel
            // SignPlayerControlModel
            // BuyPlayerControlModel
            // SellPlayerTableControlModel
            // LoanInPlayerControlModel
            // LoanOutPlayerTableControlModel
            // RecallFromLoanControlModel
            // ReleasePlayerControlModel


            ToolbarModel = new ToolbarModel();

            // The toolbar and banner do not depend on the player or the mode.
            BannerModel = new UserBannerModel();

            // The basic-info, contract, draft and rights panels are built from the player in every
            // mode.
            BasicInfoControlModel = new PlayerScreen_BasicInfoControlModel(Player);
            ContractInfoControlModel = new PlayerScreen_ContractInfoControlModel(Player);
            DraftInfoControlModel = new PlayerScreen_DraftInfoControlModel(Player);
            // Receives this screen model and the mode after the downgrade, so the menu sees Info
            // rather than a rejected ReleasePlayer or SellPlayer.
            ActionsMenuControlModel = new PlayerScreen_ActionsMenuControlModel(this, ScreenMode, Player);

            // Read in every mode, unlike the statistics and quality-change lists below.
            var transferHistory = GameDatabaseService.GetPlayerTransferHistory(Player);

            TransferHistoryTableControlModel = new PlayerScreen_TransferHistoryTableControlModel(transferHistory);

            // The statistics and quality-change lists are queried only in Info mode. In any other
            // mode these panels get their parameterless constructors and no database read is made
            // for them.
            StatisticsTableControlModel = (ScreenMode == EPlayerScreenMode.Info ? new PlayerScreen_StatisticsTableControlModel(Player, GameDatabaseService.GetPlayerStatisticsList(Player)) : new PlayerScreen_StatisticsTableControlModel());

            QualityChangesControlModel = (ScreenMode == EPlayerScreenMode.Info ? new PlayerScreen_QualityChangesControlModel(Player, GameDatabaseService.GetPlayerQualityChangeList(Player)) : new PlayerScreen_QualityChangesControlModel());

            RightsInfoControlModel = new PlayerScreen_RightsInfoControlModel(Player);

            // The seven action panels share one pattern. At most one of them, the one whose mode
            // equals ScreenMode, gets this model and the player, and the rest are parameterless.
            // In Info mode all seven are parameterless.
            SignPlayerControlModel = ScreenMode == EPlayerScreenMode.SignPlayer 
                ? new PlayerScreen_SignPlayerControlModel(this, Player) 
                : new PlayerScreen_SignPlayerControlModel();
            BuyPlayerControlModel = ScreenMode == EPlayerScreenMode.BuyPlayer 
                ? new PlayerScreen_BuyPlayerControlModel(this, Player) 
                : new PlayerScreen_BuyPlayerControlModel();
            // The sell and loan-out panels also load the player's active negotiations, and only
            // when their own mode is selected.
            SellPlayerTableControlModel = ScreenMode == EPlayerScreenMode.SellPlayer
                ? new PlayerScreen_SellPlayerTableControlModel(this, Player, GameDatabaseService.GetUserPlayerActiveSellNegotiationList(Player)) 
                : new PlayerScreen_SellPlayerTableControlModel();
            LoanInPlayerControlModel = ScreenMode == EPlayerScreenMode.LoanInPlayer 
                ? new PlayerScreen_LoanInPlayerControlModel(this, Player) 
                : new PlayerScreen_LoanInPlayerControlModel();
            LoanOutPlayerTableControlModel = ScreenMode == EPlayerScreenMode.LoanOutPlayer
                ? new PlayerScreen_LoanOutPlayerTableControlModel(this, Player, GameDatabaseService.GetUserPlayerActiveLoanOutNegotiationList(Player)) 
                : new PlayerScreen_LoanOutPlayerTableControlModel();
            RecallFromLoanControlModel = ScreenMode == EPlayerScreenMode.RecallFromLoan 
                ? new PlayerScreen_RecallFromLoanControlModel(this, Player) 
                : new PlayerScreen_RecallFromLoanControlModel();
            ReleasePlayerControlModel = ScreenMode == EPlayerScreenMode.ReleasePlayer 
                ? new PlayerScreen_ReleasePlayerControlModel(this, Player) 
                : new PlayerScreen_ReleasePlayerControlModel();


            // Reached only when every step above completes. An exception thrown earlier leaves
            // this call unmade.
            UnlockInitialization();
        }

        #endregion
    }
}
