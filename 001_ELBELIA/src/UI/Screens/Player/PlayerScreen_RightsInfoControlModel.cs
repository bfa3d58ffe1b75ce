/*
 * Shows who owns a player's rights on the player screen and links to that club. When there is an
 * owner, InitializeModel copies the owner's colors, image and name into view properties. It
 * switches between the main and alternative control sets depending on whether an owner exists.
 * Clicking the club opens the team screen in the user's roster mode for the user's own club, or in
 * the club roster mode with the owner's Id for any other club.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class PlayerScreen_RightsInfoControlModel : BaseModel
    {
        #region Model Parameters
        private GamePlayer _player;
        #endregion

        #region View Model Properties
        private SolidColorBrush _clubOutBorder;
        private SolidColorBrush _clubInBorder;
        private byte[] _clubImage;
        private string _clubName;
        #endregion
        #region Model Parameter Properties
        public GamePlayer Player { get => _player; set => SetField(ref _player, value); }
        #endregion
        #region Model View Properties
        public SolidColorBrush ClubOutBorder { get => _clubOutBorder; set => SetField(ref _clubOutBorder, value); }
        public SolidColorBrush ClubInBorder { get => _clubInBorder; set => SetField(ref _clubInBorder, value); }
        public byte[] ClubImage { get => _clubImage; set => SetField(ref _clubImage, value); }
        public string ClubName { get => _clubName; set => SetField(ref _clubName, value); }
        #endregion

        #region Constructor
        public PlayerScreen_RightsInfoControlModel(GamePlayer player)
        {
            Player = player;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            if (IsInitializationLocked)
                return;
            LockInitialization();

            Language = new
            {
                OwnerText = GameLanguageService.Get("rights_owner"),
                NoOwnerText = GameLanguageService.Get("no_rights_owner")
            };

            // With no owner the club fields keep their previous values, which are null on the
            // first run. The view then shows the alternative controls instead.
            if (Player.RightsOwnerClub != null)
            {
                ClubOutBorder = Player.RightsOwnerClub.ForegroundColorBrush;
                ClubInBorder = Player.RightsOwnerClub.BackgroundColorBrush;
                ClubImage = Player.RightsOwnerClub.Image;
                ClubName = Player.RightsOwnerClub.CurrentName;
            }
            // The two visibilities are complementary, so exactly one of the two control sets is
            // shown.
            MainControlsVisibility = (Player.RightsOwnerClub != null).ToVisibility();
            AlternativeControlsVisibility = (Player.RightsOwnerClub == null).ToVisibility();

            UnlockInitialization();
        }
        /// <summary>
        /// Does nothing when the player has no rights owner.
        /// </summary>
        public void ClubLinkClickAction()
        {
            if (Player.RightsOwnerClub != null)
            {
                // Screen arguments are passed as strings. Concatenating the mode enum with an
                // empty string yields its name, and the club Id is added only for a club other
                // than the user's.
                if (Player.RightsOwnerClub.IsUserClub)
                    ELBELIA.Services.GameScreenService.MoveToScreen(ELBELIA.Services.Screen.EGameScreen.Team, new[] { ETeamScreenMode.RosterUserClubActive + "" });
                else
                    ELBELIA.Services.GameScreenService.MoveToScreen(ELBELIA.Services.Screen.EGameScreen.Team, new[] { ETeamScreenMode.RosterClub + "", Player.RightsOwnerClub.Id });
            }
        }
        #endregion
    }
}
