/*
 * Builds the view model for one player row in the match team table. The constructor stores the row
 * index and the player, then runs InitializeModel. InitializeModel copies formatted player data
 * into bindable strings and brushes, then picks a background color and opacity. The index affects
 * only the background, alternating shades between even and odd rows. The player's injury,
 * position, club formation index and club colors decide which palette is used. Clicking the player
 * link moves to the player screen in Info mode for this player's Id.
 */
#region Using Directives

using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;

using RT.Shared;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;

#endregion

namespace ELBELIA.UI
{
  public class MatchScreen_TeamControl_ItemControlModel : BaseModel
  {
    #region Fields

    private int _index;
    private GamePlayer _player;

    private string _playerFormation;
    private SolidColorBrush _playerQualityBackgroundBrush;

    private string _playerPosition;
    private string _playerSurnameAndName;
    private string _playerStatistics;
    private string _playerForm;
    private string _playerCondition;
    private SolidColorBrush _playerConditionForegroundBrush;
    private SolidColorBrush _playerConditionBackgroundBrush;
    private string _playerQuality;

    /// <summary>
    /// The opacity is 1 for injured rows, goalkeeper rows and rows with an even formation index,
    /// and 0.33 for club-colored rows.
    /// </summary>
    private double _backgroundOpacity;
    private Color _backgroundColor;

    #endregion

    #region Properties

    public int Index
    {
      get { return this._index; }

      set
      {
        this.SetField<int>(ref this._index, value);
      }
    }

    public GamePlayer Player
    {
      get { return this._player; }

      set
      {
        this.SetField<GamePlayer>(ref this._player, value);
      }
    }

    public string PlayerFormation
    {
      get { return this._playerFormation; }

      set
      {
        this.SetField<string>(ref this._playerFormation, value);
      }
    }

    public SolidColorBrush PlayerQualityBackgroundBrush
    {
      get { return this._playerQualityBackgroundBrush; }

      set
      {
        this.SetField<SolidColorBrush>(ref this._playerQualityBackgroundBrush, value);
      }
    }

    public string PlayerPosition
    {
      get { return this._playerPosition; }

      set
      {
        this.SetField<string>(ref this._playerPosition, value);
      }
    }

    public string PlayerSurnameAndName
    {
      get { return this._playerSurnameAndName; }

      set
      {
        this.SetField<string>(ref this._playerSurnameAndName, value);
      }
    }

    public string PlayerStatistics
    {
      get { return this._playerStatistics; }

      set
      {
        this.SetField<string>(ref this._playerStatistics, value);
      }
    }

    public string PlayerForm
    {
      get { return this._playerForm; }

      set
      {
        this.SetField<string>(ref this._playerForm, value);
      }
    }

    public string PlayerCondition
    {
      get { return this._playerCondition; }

      set
      {
        this.SetField<string>(ref this._playerCondition, value);
      }
    }

    public SolidColorBrush PlayerConditionForegroundBrush
    {
      get { return this._playerConditionForegroundBrush; }

      set
      {
        this.SetField<SolidColorBrush>(ref this._playerConditionForegroundBrush, value);
      }
    }

    public SolidColorBrush PlayerConditionBackgroundBrush
    {
      get { return this._playerConditionBackgroundBrush; }

      set
      {
        this.SetField<SolidColorBrush>(ref this._playerConditionBackgroundBrush, value);
      }
    }

    public string PlayerQuality
    {
      get { return this._playerQuality; }

      set
      {
        this.SetField<string>(ref this._playerQuality, value);
      }
    }

    public double BackgroundOpacity
    {
      get { return this._backgroundOpacity; }

      set
      {
        this.SetField<double>(ref this._backgroundOpacity, value);
      }
    }

    public Color BackgroundColor
    {
      get { return this._backgroundColor; }

      set
      {
        this.SetField<Color>(ref this._backgroundColor, value);
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Index is set before InitializeModel because the background shading reads it.
    /// </summary>
    public MatchScreen_TeamControl_ItemControlModel(int index, GamePlayer player)
    {
      this.Index = index;
      this.Player = player;

      this.InitializeModel();
    }

    #endregion

    #region Public

    #region Methods

    public void InitializeModel()
    {
      if(this.IsInitializationLocked)
      {
        return;
      }

      this.LockInitialization();

      // The formation text is built from the player's position and ClubFormationIndex together.
      this.PlayerFormation             = new GamePlayerFormationIndexWithText(this.Player.Position, this.Player.ClubFormationIndex).Text;
      this.PlayerQualityBackgroundBrush = this.Player.ToQualityBackgroundBrush();

      this.PlayerPosition = PlayerPosition = this.Player.ToLocalizedPositionShort();
      this.PlayerSurnameAndName = this.Player.SurnameAndName;
      // Shows goals and assists as "goals+assists"; for example, 2 goals and 0 assists give "2+0".
      // The text is empty when both are zero.
      this.PlayerStatistics = this.Player.TempGoals > 0 || this.Player.TempAssists > 0 ? $"{this.Player.TempGoals}+{this.Player.TempAssists}" : "";
      this.PlayerForm = this.Player.ToFormString();
      this.PlayerCondition = this.Player.ToConditionString();
      this.PlayerConditionForegroundBrush = this.Player.ToConditionForegroundBrush();
      this.PlayerConditionBackgroundBrush = this.Player.ToConditionBackgroundBrush();
      // Active players show their visible quality; players of any other type show their potential
      // instead.
      this.PlayerQuality = this.Player.Type == EGamePlayer.Active ? this.Player.ToVisibleQualityString() : this.Player.ToPotentialString();

      #region Background

      // Injury takes precedence over every other rule and uses the light red shade at full
      // opacity.
      if(this.Player.IsInjured)
      {
        this.BackgroundOpacity = 1;
        this.BackgroundColor = ColorTheme.GetColor("brush-widget-item-red-background-light");
      }
      else if((this.Player.Position == EGamePlayerPosition.G) || ((this.Player.ClubFormationIndex % 2) == 0))
      {
        // Goalkeepers and players with an even ClubFormationIndex get the default stripes: light
        // on even rows, dark on odd rows.
        this.BackgroundOpacity = 1;
        this.BackgroundColor = this.Index % 2 == 0
                                 ? ColorTheme.GetColor("brush-widget-item-default-background-light")
                                 : ColorTheme.GetColor("brush-widget-item-default-background-dark");
      }
      else
      {
        // The remaining rows are tinted with the club's colors at one third opacity.
        this.BackgroundOpacity = 0.33;
        // If every channel of the club's background color is below 50, the foreground brush is
        // used instead; for example, a background of (20, 20, 30) picks the foreground. Entry 0 of
        // GetThreeBrushes(50) goes to even rows and entry 2 to odd rows.
        this.BackgroundColor = this.Player.CurrentClub.BackgroundColorBrush.Color.R < 50 &&
                               this.Player.CurrentClub.BackgroundColorBrush.Color.G < 50 &&
                               this.Player.CurrentClub.BackgroundColorBrush.Color.B < 50
                                 ? (this.Index % 2 == 0
                                      ? this.Player.CurrentClub.ForegroundColorBrush.GetThreeBrushes(50)[0].Color
                                      : this.Player.CurrentClub.ForegroundColorBrush.GetThreeBrushes(50)[2].Color)
                                 : (this.Index % 2 == 0
                                      ? this.Player.CurrentClub.BackgroundColorBrush.GetThreeBrushes(50)[0].Color
                                      : this.Player.CurrentClub.BackgroundColorBrush.GetThreeBrushes(50)[2].Color);
      }

      #endregion

      this.UnlockInitialization();
    }

    /// <summary>
    /// Navigates by player Id, passing the mode as the string name of the enum value.
    /// </summary>
    public void PlayerLinkClickAction(object sender)
    {
      GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", this.Player.Id);
    }

    #endregion

    #endregion
  }
}
