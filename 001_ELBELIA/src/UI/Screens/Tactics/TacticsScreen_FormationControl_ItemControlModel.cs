/*
 * Turns one GamePlayer, which may be null, into display strings and brushes for a single slot of a
 * formation panel. When a player is present, the constructor derives name, position, quality,
 * condition and form once from the player. When there is no player, those fields stay unset and
 * the alternative controls are shown instead. The empty control's click opens the team roster, and
 * the name link opens the player's info screen.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services.Screen;
using System;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class TacticsScreen_FormationControl_ItemControlModel : BaseModel
    {
        #region Model

        private GamePlayer _player;
        public GamePlayer Player
        {
            get { return this._player; }
            set { SetField(ref _player, value); }
        }

        private SolidColorBrush _playerQualityBackgroundBrush;
        public SolidColorBrush PlayerQualityBackgroundBrush
        {
            get { return this._playerQualityBackgroundBrush; }
            set { SetField(ref _playerQualityBackgroundBrush, value); }
        }

        private string _playerPosition;
        public string PlayerPosition
        {
            get { return this._playerPosition; }
            set { SetField(ref _playerPosition, value); }
        }

        private string _playerSurnameAndName;
        public string PlayerSurnameAndName
        {
            get { return this._playerSurnameAndName; }
            set { SetField(ref _playerSurnameAndName, value); }
        }

        private string _playerCondition;
        public string PlayerCondition
        {
            get { return this._playerCondition; }
            set { SetField(ref _playerCondition, value); }
        }

        private SolidColorBrush _playerConditionForegroundBrush;
        public SolidColorBrush PlayerConditionForegroundBrush
        {
            get { return this._playerConditionForegroundBrush; }
            set { SetField(ref _playerConditionForegroundBrush, value); }
        }

        private SolidColorBrush _playerConditionBackgroundBrush;
        public SolidColorBrush PlayerConditionBackgroundBrush
        {
            get { return this._playerConditionBackgroundBrush; }
            set { SetField(ref _playerConditionBackgroundBrush, value); }
        }

        private string _playerForm;
        public string PlayerForm
        {
            get { return this._playerForm; }
            set { SetField(ref _playerForm, value); }
        }

        private string _playerQuality;
        public string PlayerQuality
        {
            get { return this._playerQuality; }
            set { SetField(ref _playerQuality, value); }
        }

        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get { return this._backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The player may be null; the value is stored first because InitializeModel reads it.
        /// </summary>
        public TacticsScreen_FormationControl_ItemControlModel(GamePlayer player)
        {
            this.Player = player;
            this.InitializeModel();
        }

        #endregion

        public void InitializeModel()
        {
            if (this.IsInitializationLocked)
            {
                return;
            }
            this.LockInitialization();

            // Visible exactly when there is no player, so the empty-slot controls appear only for
            // an unfilled slot.
            this.AlternativeControlsVisibility = (this.Player == null).ToVisibility();

            if (this.Player != null)
            {
                this.PlayerSurnameAndName = this.Player.SurnameAndName;
                this.PlayerPosition = this.Player.ToLocalizedPositionShort();
                this.PlayerQualityBackgroundBrush = Player.ToQualityBackgroundBrush();
                this.PlayerCondition = this.Player.ToConditionString();
                this.PlayerConditionForegroundBrush = Player.ToConditionForegroundBrush();
                this.PlayerConditionBackgroundBrush = Player.ToConditionBackgroundBrush();
                this.PlayerForm = this.Player.ToFormString();
                // Players of type PassiveUserClub show their potential string; every other type
                // shows the visible quality string.
                this.PlayerQuality = this.Player.Type != RT.Database.Common.EGamePlayer.PassiveUserClub ? this.Player.ToVisibleQualityString() : this.Player.ToPotentialString();
                // An injured player gets the red item background, all others get the default dark
                // one.
                this.BackgroundBrush = this.Player.IsInjured ? ColorTheme.GetBrush("brush-widget-item-red-background-dark") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            }
            // Unlocking happens whether or not a player was set, so a later call can rebuild.
            this.UnlockInitialization();
        }

        #region Interface

        public void EmptyControlClickAction()
        {
            // Sends the user-club active roster mode to the team screen as a string, via its enum
            // name formatted with "{0}".
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Team, string.Format("{0}", ETeamScreenMode.RosterUserClubActive));
        }

        public void PlayerSurnameAndNameLinkClickAction()
        {
            // Reads Player.Id directly, so this handler needs a non-null player; with none, the
            // alternative controls are shown instead.
            Services.GameScreenService.MoveToScreen(Services.Screen.EGameScreen.Player, EPlayerScreenMode.Info.ToString(), this.Player.Id);
        }

        #endregion
    }
}
