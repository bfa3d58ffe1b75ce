/*
 * Provides a two-button menu that switches the team screen between the main roster and the reserve
 * roster. InitializeModel gives the primary brushes to the button that matches the current
 * ScreenMode and the secondary brushes to the other one. If ScreenMode matches neither value, both
 * buttons get the secondary brushes. Each click action reopens the Team screen and passes the
 * matching mode as a single string argument. The parameterless constructor only hides the menu and
 * does not build the buttons.
 */
using ELBELIA.Common;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Windows;

namespace ELBELIA.UI {
    public class TeamScreen_UserRosterMenuControlModel : BaseModel {
        private ETeamScreenMode _screenMode;
        public ETeamScreenMode ScreenMode {
            get { return _screenMode; }
            set { SetField(ref _screenMode, value); }
        }
        private ButtonModel _mainRosterButtonModel;
        public ButtonModel MainRosterButtonModel {
            get { return _mainRosterButtonModel; }
            set { SetField(ref _mainRosterButtonModel, value); }
        }
        private ButtonModel _reserveRosterButtonModel;
        public ButtonModel ReserveRosterButtonModel {
            get { return _reserveRosterButtonModel; }
            set { SetField(ref _reserveRosterButtonModel, value); }
        }

        public TeamScreen_UserRosterMenuControlModel() {
            Visibility = Visibility.Collapsed;
        }

        public TeamScreen_UserRosterMenuControlModel(ETeamScreenMode screenMode) {
            Visibility = Visibility.Visible;
            ScreenMode = screenMode;
            InitializeModel();
        }

        public void InitializeModel() {
            // The base class's initialization lock is held for the duration of the rebuild, so a
            // call made while it is held leaves the buttons unchanged.
            if (IsInitializationLocked) {
                return;
            }

            LockInitialization();
            Language = new {
                Title = GameLanguageService.Get("roster")
            };
            // DarkBrush takes the normal background key and LightBrush takes the matching hover
            // key. Primary brushes are used only when the screen is in the active roster mode.
            MainRosterButtonModel = new ButtonModel() {
                Text = GameLanguageService.Get("main_roster"),
                DarkBrush = ScreenMode == ETeamScreenMode.RosterUserClubActive ? ColorTheme.GetBrush("brush-standart_button-primary_action-background") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ScreenMode == ETeamScreenMode.RosterUserClubActive ? ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
            };
            // This mirrors the main roster button, with primary brushes only in the passive roster
            // mode.
            ReserveRosterButtonModel = new ButtonModel() {
                Text = GameLanguageService.Get("reserve_roster"),
                DarkBrush = ScreenMode == ETeamScreenMode.RosterUserClubPasive ? ColorTheme.GetBrush("brush-standart_button-primary_action-background") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ScreenMode == ETeamScreenMode.RosterUserClubPasive ? ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
            };

            UnlockInitialization();
        }

        public void MainRosterButtonClickAction() {
            // The interpolation passes the enum member's name as text, for example
            // "RosterUserClubActive". Renaming that member therefore changes the string sent to
            // the Team screen.
            GameScreenService.MoveToScreen(EGameScreen.Team, new string[] { $"{ETeamScreenMode.RosterUserClubActive}" });
        }
        public void ReserveRosterButtonClickAction() {
            // This is the same navigation as the main roster button, but it passes the passive
            // roster mode name instead.
            GameScreenService.MoveToScreen(EGameScreen.Team, new string[] { $"{ETeamScreenMode.RosterUserClubPasive}" });
        }
    }
}
