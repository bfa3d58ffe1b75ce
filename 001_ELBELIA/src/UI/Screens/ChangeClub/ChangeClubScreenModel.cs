/*
 * Builds the view models for a screen that offers the user a move to another club.
 * ChangeClubScreenModel generates fresh offers and reads them back from the database. It wraps the
 * first five offers in ChangeClubScreen_ItemControlModel cards, each showing the offered club's
 * colours, image, name and league next to an accept button. Accepting an offer makes that club the
 * user's club, while the stay button keeps the current club. Either action then asks for the Team
 * screen first and the Overflow screen second.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    /// <summary>
    /// One offer card. All display values are copied from ClubOffer.Club once, in InitializeModel,
    /// so assigning ClubOffer later does not update them.
    /// </summary>
    public class ChangeClubScreen_ItemControlModel : BaseModel
    {
        private GameUserClubOffer _clubOffer;
        private SolidColorBrush _clubOutBorder;
        private SolidColorBrush _clubInBorder;
        private byte[] _clubImage;
        private string _clubName;
        private LogoWithTextControlModel _leagueControlModel;
        public ButtonModel _acceptOfferButtonModel;

        public GameUserClubOffer ClubOffer
        {
            get => _clubOffer;
            set => SetField(ref _clubOffer, value, nameof(ClubOffer));
        }
        public SolidColorBrush ClubOutBorder
        {
            get => _clubOutBorder;
            set => SetField(ref _clubOutBorder, value, nameof(ClubOutBorder));
        }
        public SolidColorBrush ClubInBorder
        {
            get => _clubInBorder;
            set => SetField(ref _clubInBorder, value, nameof(ClubInBorder));
        }
        public byte[] ClubImage
        {
            get => _clubImage;
            set => SetField(ref _clubImage, value, nameof(ClubImage));
        }
        public string ClubName
        {
            get => _clubName;
            set => SetField(ref _clubName, value, nameof(ClubName));
        }
        public LogoWithTextControlModel LeagueControlModel
        {
            get => _leagueControlModel;
            set => SetField(ref _leagueControlModel, value, nameof(LeagueControlModel));
        }
        public ButtonModel AcceptOfferButtonModel
        {
            get => _acceptOfferButtonModel;
            set => SetField(ref _acceptOfferButtonModel, value, nameof(AcceptOfferButtonModel));
        }

        /// <summary>
        /// The offer is stored in the field directly, and InitializeModel then reads it back
        /// through ClubOffer to fill every other property. A null offer makes those reads of
        /// ClubOffer.Club throw.
        /// </summary>
        public ChangeClubScreen_ItemControlModel(GameUserClubOffer clubOffer)
        {
            _clubOffer = clubOffer;

            InitializeModel();
        }
        public void InitializeModel()
        {
            // Returns at once while IsInitializationLocked is set. Otherwise the lock is held from
            // here until UnlockInitialization at the end of the method.
            if (IsInitializationLocked) return;
            LockInitialization();

            // The language model is built from the game version text, with " (DEBUG)" appended
            // when GameSettingsService.Debug is true.
            Language = new LanguageModel<string>(GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""));

            // The outer border takes the club's foreground brush and the inner border takes its
            // background brush.
            ClubOutBorder = ClubOffer.Club.ForegroundColorBrush;
            ClubInBorder = ClubOffer.Club.BackgroundColorBrush;
            ClubImage = ClubOffer.Club.Image;
            ClubName = ClubOffer.Club.CurrentName;
            LeagueControlModel = new LogoWithTextControlModel(ClubOffer.Club.League);
            // The accept button uses the primary-action background brush, with its hover variant
            // as LightBrush.
            AcceptOfferButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("accept_offer"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
            };

            UnlockInitialization();
        }

        /// <summary>
        /// The user's own club opens the Team screen in RosterUserClubActive mode without a club
        /// id. Any other club opens RosterClub mode and passes the club's Id as an extra argument.
        /// </summary>
        public void ClubLinkClickAction()
        {
            if (ClubOffer.Club.IsUserClub) { Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}"); }
            else { Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", ClubOffer.Club.Id); }
        }
        /// <summary>
        /// The offered club becomes the user's club (second argument true) before any navigation.
        /// Only then is the Team screen requested in RosterUserClubActive mode, followed by the
        /// Overflow screen in FullFlow mode.
        /// </summary>
        public void AcceptOfferClickAction()
        {
            GameUserService.SetUserClub(ClubOffer.Club, true);
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Overflow, $"{EOverflowScreenMode.FullFlow}");
        }
    }
    /// <summary>
    /// Screen model holding exactly five offer cards and the button for staying at the current
    /// club.
    /// </summary>
    public class ChangeClubScreenModel : BaseModel
    {
        public ChangeClubScreen_ItemControlModel _offer1Model;
        public ChangeClubScreen_ItemControlModel _offer2Model;
        public ChangeClubScreen_ItemControlModel _offer3Model;
        public ChangeClubScreen_ItemControlModel _offer4Model;
        public ChangeClubScreen_ItemControlModel _offer5Model;
        public ButtonModel _stayInCurrentClubButtonModel;

        public ButtonModel StayInCurrentClubButtonModel
        {
            get => _stayInCurrentClubButtonModel;
            set => SetField(ref _stayInCurrentClubButtonModel, value, nameof(StayInCurrentClubButtonModel));
        }
        public ChangeClubScreen_ItemControlModel Offer1Model
        {
            get => _offer1Model;
            set => SetField(ref _offer1Model, value, nameof(Offer1Model));
        }
        public ChangeClubScreen_ItemControlModel Offer2Model
        {
            get => _offer2Model;
            set => SetField(ref _offer2Model, value, nameof(Offer2Model));
        }
        public ChangeClubScreen_ItemControlModel Offer3Model
        {
            get => _offer3Model;
            set => SetField(ref _offer3Model, value, nameof(Offer3Model));
        }
        public ChangeClubScreen_ItemControlModel Offer4Model
        {
            get => _offer4Model;
            set => SetField(ref _offer4Model, value, nameof(Offer4Model));
        }
        public ChangeClubScreen_ItemControlModel Offer5Model
        {
            get => _offer5Model;
            set => SetField(ref _offer5Model, value, nameof(Offer5Model));
        }

        public ChangeClubScreenModel()
        {
            InitializeModel();
        }
        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = new LanguageModel<string>(GameSettingsService.GameVersion + (GameSettingsService.Debug ? " (DEBUG)" : ""));

            // Offers are generated again on every initialization and only then read back, so the
            // cards show the new set. The list must hold at least five entries, because indexes 0
            // to 4 are read and a shorter list throws ArgumentOutOfRangeException.
            GameUserService.GenerateUserClubOffers();
            List<GameUserClubOffer> offerList = GameDatabaseService.GetUserClubOfferList();

            Offer1Model = new ChangeClubScreen_ItemControlModel(offerList[0]);
            Offer2Model = new ChangeClubScreen_ItemControlModel(offerList[1]);
            Offer3Model = new ChangeClubScreen_ItemControlModel(offerList[2]);
            Offer4Model = new ChangeClubScreen_ItemControlModel(offerList[3]);
            Offer5Model = new ChangeClubScreen_ItemControlModel(offerList[4]);
            // The localized "stay_in_current_club" text is formatted with the current club's name.
            // The button is enabled only when board happiness (queried with true) is above 20: a
            // value of 20 disables it, while 21 enables it.
            StayInCurrentClubButtonModel = new ButtonModel()
            {
                Text = string.Format(GameLanguageService.Get("stay_in_current_club"), GameDatabaseService.User.Club.CurrentName),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover"),
                IsEnabled = (GameUserService.GetUserBoardHappiness(true) > 20),
            };

            UnlockInitialization();
        }

        /// <summary>
        /// Keeps the user's club through StayInUserClub. It then navigates in the same order as
        /// accepting an offer: the Team screen in RosterUserClubActive mode, then the Overflow
        /// screen in FullFlow mode.
        /// </summary>
        public void StayInCurrentClubClickAction()
        {
            GameUserService.StayInUserClub();
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Overflow, $"{EOverflowScreenMode.FullFlow}");
        }
    }
}
