/*
 * Turns a list of players and a list of draft picks into row models for a transfer trade table.
 * The constructor stores the screen model and both lists, then InitializeModel builds the label
 * set. It then walks each list once, creating one row per item. Each row gets its list index and a
 * flag marking where a new position or season group begins. Every row receives the shared
 * TransfersScreenModel, and both lists must be non-null because their Count is read without a
 * check.
 */
using System.Collections.Generic;
using System.Linq;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TransfersScreen_TradeTableControlModel : BaseModel
    {
        #region Models

        private TransfersScreenModel _transfersScreenModel;
        public TransfersScreenModel TransfersScreenModel
        {
            get => _transfersScreenModel;
            
            set => SetField(ref _transfersScreenModel, value);
        }

        /// <summary>
        /// Expected in display order. Grouping below only compares neighbouring items and does no
        /// sorting, so a position that appears in two separate runs is flagged twice.
        /// </summary>
        private List<GamePlayer> _playerList;
        public List<GamePlayer> PlayerList
        {
            get => _playerList;

            set => SetField(ref _playerList, value);
        }
        
        private List<GameDraftPick> _draftPickList;
        public List<GameDraftPick> DraftPickList
        {
            get => _draftPickList;
            
            set => SetField(ref _draftPickList, value);
        }

        private SmartCollection<TransfersScreen_TradeTableControl_PlayerItemControlModel> _playerItemControlModelCollection;
        public SmartCollection<TransfersScreen_TradeTableControl_PlayerItemControlModel> PlayerItemControlModelCollection
        {
            get => _playerItemControlModelCollection;
            
            set => SetField(ref _playerItemControlModelCollection, value);
        }
        
        private SmartCollection<TransfersScreen_TradeTableControl_DraftPickItemControlModel> _draftPickItemControlModelCollection;
        public SmartCollection<TransfersScreen_TradeTableControl_DraftPickItemControlModel> DraftPickItemControlModelCollection
        {
            get => _draftPickItemControlModelCollection;
            
            set => SetField(ref _draftPickItemControlModelCollection, value);
        }

        #endregion

        /// <summary>
        /// Properties are assigned before InitializeModel because it reads TransfersScreenModel,
        /// PlayerList and DraftPickList.
        /// </summary>
        public TransfersScreen_TradeTableControlModel(TransfersScreenModel transfersScreenModel, List<GamePlayer> playerList, List<GameDraftPick> draftPickList)
        {
            TransfersScreenModel = transfersScreenModel;
            PlayerList = playerList;
            DraftPickList = draftPickList;
            
            InitializeModel();
        }
        
        #region Initialization

        public void InitializeModel()
        {
            // Returns without rebuilding while IsInitializationLocked is true, so a call arriving
            // during an ongoing build does not start a second pass.
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            // Seven localized labels fetched by key, passed in the order LanguageModel receives
            // them.
            Language = new LanguageModel<string>
            (
                GameLanguageService.Get("position-short"),
                GameLanguageService.Get("player"),
                GameLanguageService.Get("age"),
                GameLanguageService.Get("form"),
                GameLanguageService.Get("condition"),
                GameLanguageService.Get("contract"),
                GameLanguageService.Get("quality")
            );
            
            List<TransfersScreen_TradeTableControl_PlayerItemControlModel> playerItemControlModels = new();
            
            // Seeding with the first player's position keeps the first row from being flagged as a
            // new group. With an empty list the default is never compared because the loop does
            // not run. Positions A, A, B give flags false, false, true.
            EGamePlayerPosition previousPosition = PlayerList.Count > 0 ? PlayerList[0].Position : default;
            
            for(int i = 0; i < PlayerList.Count; i++)
            {
                bool newPositionGroup = PlayerList[i].Position != previousPosition;
                previousPosition = newPositionGroup ? PlayerList[i].Position : previousPosition;

                // i is the row's index in the whole player list, not its index within the position
                // group.
                playerItemControlModels.Add(new TransfersScreen_TradeTableControl_PlayerItemControlModel(TransfersScreenModel, i, newPositionGroup, PlayerList[i]));
            }
            
            // Each rebuild assigns a fresh collection rather than clearing the old one, and fills
            // it with a single AddRange call instead of adding item by item.
            PlayerItemControlModelCollection = new SmartCollection<TransfersScreen_TradeTableControl_PlayerItemControlModel>();
            PlayerItemControlModelCollection.AddRange(playerItemControlModels);
            
            List<TransfersScreen_TradeTableControl_DraftPickItemControlModel> draftPickItemControlModels = new();
            
            // Unlike the player loop, the season tracker starts at 0. The first pick is therefore
            // flagged as a new group, and gets the row's top margin, unless its SeasonYear is 0.
            // Seasons X, X, Y give flags true, false, true.
            int previousSeason = 0;
            
            for(int i = 0; i < DraftPickList.Count; i++)
            {
                bool newSeasonGroup = DraftPickList[i].SeasonYear != previousSeason;
                previousSeason = newSeasonGroup ? DraftPickList[i].SeasonYear : previousSeason;

                draftPickItemControlModels.Add(new TransfersScreen_TradeTableControl_DraftPickItemControlModel(TransfersScreenModel, i, newSeasonGroup, DraftPickList[i]));
            }
            
            DraftPickItemControlModelCollection = new SmartCollection<TransfersScreen_TradeTableControl_DraftPickItemControlModel>();
            DraftPickItemControlModelCollection.AddRange(draftPickItemControlModels);
            
            UnlockInitialization();
        }
        #endregion
    }
}
