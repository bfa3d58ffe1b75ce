/*
 * Builds the table of offers received for one of the user's players, with one row model per sell
 * negotiation passed in. Rows are numbered from 1 in list order, and each row handles its own
 * negotiate and sell clicks against the shared PlayerScreenModel. An empty list switches the table
 * to its "no negotiation" message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Services;

namespace ELBELIA.UI;

public class PlayerScreen_SellPlayerTableControlModel : BaseModel
{
    #region Members

    private PlayerScreenModel _playerScreenModel;
    private RT.Database.Entities.GamePlayer _player;
    private List<RT.Database.Entities.GameUserPlayerSellNegotiation> _negotiationList;
    private SmartCollection<PlayerScreen_SellPlayerTableControl_ItemControlModel> _itemControlModelCollection;

    #endregion

    #region Properties

    public PlayerScreenModel PlayerScreenModel
    {
        get => _playerScreenModel;
        set => SetField(ref _playerScreenModel, value);
    }
    
    public RT.Database.Entities.GamePlayer Player
    {
        get => _player;
        set => SetField(ref _player, value);
    }

    public List<RT.Database.Entities.GameUserPlayerSellNegotiation> NegotiationList
    {
        get => _negotiationList;
        set => SetField(ref _negotiationList, value);
    }

    public SmartCollection<PlayerScreen_SellPlayerTableControl_ItemControlModel> ItemControlModelCollection
    {
        get => _itemControlModelCollection;
        set => SetField(ref _itemControlModelCollection, value);
    }

    #endregion

    #region Constructors

    public PlayerScreen_SellPlayerTableControlModel()
    {
        Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Unlike the other constructors, this one does not set Visibility, so it keeps the base-class
    /// default.
    /// </summary>
    public PlayerScreen_SellPlayerTableControlModel(
        PlayerScreenModel playerScreenModel,
        RT.Database.Entities.GamePlayer player,
        List<RT.Database.Entities.GameUserPlayerSellNegotiation> negotiationList)
    {
        PlayerScreenModel = playerScreenModel;
        Player = player;
        NegotiationList = negotiationList;

        InitializeModel();
    }

    #endregion

    #region Initialization

    public void InitializeModel()
    {
        if (IsInitializationLocked)
        {
            return;
        }

        LockInitialization();

        Language = new ValueTuple<string, string, string, string>(
            GameLanguageService.Get("interest"),
            GameLanguageService.Get("club"),
            GameLanguageService.Get("offer"),
            GameLanguageService.Get("no_negotiation-sell_player"));

        // An empty list hides the table and shows the message instead.
        MainControlsVisibility = (NegotiationList.Count > 0).ToVisibility();
        AlternativeControlsVisibility = (NegotiationList.Count == 0).ToVisibility();

        // 1-based row number; rows use it to alternate light and dark backgrounds.
        var index = 1;

        // A fresh collection is made on each build, so calling InitializeModel again replaces the
        // rows instead of adding to them.
        ItemControlModelCollection = [];

        foreach (var negotiation in NegotiationList)
        {
            ItemControlModelCollection.Add(new PlayerScreen_SellPlayerTableControl_ItemControlModel(
                PlayerScreenModel,
                index,
                Player,
                negotiation));

            index++;
        }

        UnlockInitialization();
    }

    #endregion
}
