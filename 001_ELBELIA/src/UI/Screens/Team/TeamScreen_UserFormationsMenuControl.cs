/*
 * Models the formations menu on the user's team screen, with an auto button and a reset button.
 * The constructor builds the buttons only when the control is visible; otherwise they stay unset
 * until InitializeModel is called. Each click action first changes the user club's formations
 * through GameClubService. It then moves to the Team screen in the active user roster mode, so
 * that screen is opened again after the change.
 */
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

namespace ELBELIA.UI
{
    public class TeamScreen_UserFormationsMenuControlModel : BaseModel
    {
        private ButtonModel _autoFormationsButtonModel;
        private ButtonModel _clearFormationsButtonModel;

        public ButtonModel AutoFormationsButtonModel
        {
            get { return _autoFormationsButtonModel; }
            set { SetField(ref _autoFormationsButtonModel, value, nameof(AutoFormationsButtonModel)); }
        }

        public ButtonModel ClearFormationsButtonModel
        {
            get { return _clearFormationsButtonModel; }
            set { SetField(ref _clearFormationsButtonModel, value, nameof(ClearFormationsButtonModel)); }
        }

        #region Constructors

        public TeamScreen_UserFormationsMenuControlModel(Visibility visibility)
        {
            Visibility = visibility;
            // A collapsed menu skips building its buttons, so AutoFormationsButtonModel and
            // ClearFormationsButtonModel stay null until InitializeModel runs.
            if (Visibility == Visibility.Visible) InitializeModel();
        }

        #endregion

        #region Methods

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();
            Language = new LanguageModel<string>(GameLanguageService.Get("formations"));
            // DarkBrush takes the primary-action background key and LightBrush its hover variant.
            AutoFormationsButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("auto"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")

            };

            // Uses the secondary-action theme keys, so reset is styled apart from the auto button.
            ClearFormationsButtonModel = new ButtonModel()
            {
                Text = GameLanguageService.Get("reset"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };

            UnlockInitialization();
        }

        public void AutoFormationsButtonClickAction()
        {
            // The formations are changed first and navigation comes second, so the Team screen
            // opens on the already changed club.
            GameClubService.AutoFormationsForClub(GameDatabaseService.User.Club, true);

            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        public void ClearFormationsButtonClickAction()
        {
            // Same order as the auto action: clear the user club's formations, then navigate to
            // the active user roster.
            GameClubService.ClearFormationsForClub(GameDatabaseService.User.Club);

            GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
        }

        #endregion

    }
}
