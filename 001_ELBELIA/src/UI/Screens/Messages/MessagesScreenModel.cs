/*
 * Builds the view model for the messages screen. It holds a toolbar, a user banner, a paged
 * message list and a league statistics panel. The constructor calls InitializeModel, which creates
 * each child model. The message and statistics controls are given the lists that
 * GameDatabaseService returns at that moment.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database;

namespace ELBELIA.UI
{
    public class MessagesScreenModel : BaseModel
    {
        #region Fields

        private ToolbarModel _toolbarModel;
        private UserBannerModel _bannerModel;
        private MessagesScreen_MessagesControlModel _messagesControlModel;
        private MessagesScreen_StatisticsControlModel _statisticsControlModel;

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
        public MessagesScreen_MessagesControlModel MessagesControlModel
        {
            get => _messagesControlModel;
            set => SetField(ref _messagesControlModel, value);
        }
        public MessagesScreen_StatisticsControlModel StatisticsControlModel
        {
            get => _statisticsControlModel;
            set => SetField(ref _statisticsControlModel, value);
        }

        #endregion



        #region Constructors

        public MessagesScreenModel()
        {
            InitializeModel();
        }

        #endregion



        #region Methods

        public void InitializeModel()
        {
            // While the initialization lock is held, a repeated call returns at once. The lock is
            // released at the end, so a later call can rebuild every child model.
            if (IsInitializationLocked) return;
            LockInitialization();

            ToolbarModel = new ToolbarModel();

            BannerModel = new UserBannerModel();
            // The banner's messages button is disabled on this screen. This has to come after the
            // BannerModel assignment, because it changes the button of the banner just created.
            BannerModel.MessagesButtonModel.IsEnabled = false;

            MessagesControlModel = new MessagesScreen_MessagesControlModel(GameDatabaseService.GetUserMessageList());
            StatisticsControlModel = new MessagesScreen_StatisticsControlModel(GameDatabaseService.GetLeagueUserStatisticsList());

            UnlockInitialization();
        }

        #endregion
    }
}
