/*
 * Builds the view model for a team table on the match screen from a list of players. It provides
 * localized column labels, a fog overlay flag and one row model per player. The constructor stores
 * the list and runs InitializeModel at once. Each row receives its position in the list as an
 * index, which the row uses to alternate its shading.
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

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Effects;

#endregion

namespace ELBELIA.UI
{
  public class MatchScreen_TeamControlModel : BaseModel
  {
    #region Fields

    private Visibility _fogOverlayVisibility;

    private List<GamePlayer> _playerList;

    private SmartCollection<MatchScreen_TeamControl_ItemControlModel> _itemControlModelCollection;

    #endregion

    #region Properties

    public Visibility FogOverlayVisibility
    {
      get { return _fogOverlayVisibility; }

      set
      {
        this.SetField<Visibility>(ref this._fogOverlayVisibility, value);
      }
    }

    public List<GamePlayer> PlayerList
    {
      get { return this._playerList; }

      set
      {
        this.SetField<List<GamePlayer>>(ref this._playerList, value);
      }
    }

    public SmartCollection<MatchScreen_TeamControl_ItemControlModel> ItemControlModelCollection
    {
      get { return this._itemControlModelCollection; }

      set
      {
        this.SetField<SmartCollection<MatchScreen_TeamControl_ItemControlModel>>(ref this._itemControlModelCollection, value);
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// The list is turned into rows only inside InitializeModel. Adding or removing players
    /// afterwards does not change the rows until InitializeModel runs again.
    /// </summary>
    public MatchScreen_TeamControlModel(List<GamePlayer> playerList)
    {
      this.PlayerList = playerList;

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

      #region Labels

      // These column header texts are read by the view through Language.
      this.Language = new
                      {
                        PositionLabel   = GameLanguageService.Get("position-short"),
                        FormationLabel  = GameLanguageService.Get("formations-short"),
                        NameLabel       = GameLanguageService.Get("player"),
                        FormLabel       = GameLanguageService.Get("form"),
                        ConditionLabel  = GameLanguageService.Get("condition"),
                        CurrentQualityLabel = GameLanguageService.Get("quality")
                      };

      #endregion

      // The overlay is visible while GameClubMatchService reports that it is running. The flag is
      // read once per initialization.
      this.FogOverlayVisibility = GameClubMatchService.IsServiceRunning.ToVisibility();

      #region Items

      var templateList = new List<MatchScreen_TeamControl_ItemControlModel>();

      // Each row's index equals its list position, starting at 0. A null PlayerList throws here,
      // and an empty one yields no rows.
      for(var i = 0; i < this.PlayerList.Count; i++)
      {
        templateList.Add(new MatchScreen_TeamControl_ItemControlModel(i, this.PlayerList[i]));
      }

      // A fresh collection replaces the previous one and is filled in a single AddRange call.
      this.ItemControlModelCollection = new SmartCollection<MatchScreen_TeamControl_ItemControlModel>();

      this.ItemControlModelCollection.AddRange(templateList);

      #endregion

      this.UnlockInitialization();
    }

    #endregion

    #endregion
  }
}
