/*
 * Holds the display state for one draft pick row in the trade table: its top margin, season and
 * round labels, club logo model and background brush. InitializeModel computes the fixed texts
 * once and then calls RefreshModel, which recomputes only the brush. Changing IsSelected reruns
 * RefreshModel and then rebuilds the owning screen's menu model.
 */
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TransfersScreen_TradeTableControl_DraftPickItemControlModel : BaseModel
    {
        #region Models

        private TransfersScreenModel _transfersScreenModel;
        public TransfersScreenModel TransfersScreenModel
        {
            get => _transfersScreenModel;
            
            set => SetField(ref _transfersScreenModel, value);
        }
        
        /// <summary>
        /// Zero-based position in the parent's full draft pick list, set once by the table. It
        /// drives the alternating background.
        /// </summary>
        private int _index;
        public int Index
        {
            get => _index;
            
            set => SetField(ref _index, value);
        }
        
        /// <summary>
        /// True for the first pick of each season run, as decided by the parent table. It only
        /// affects the spacing above the row.
        /// </summary>
        private bool _newGroup;
        public bool NewGroup
        {
            get => _newGroup;
            
            set => SetField(ref _newGroup, value);
        }

        private GameDraftPick _draftPick;
        public GameDraftPick DraftPick
        {
            get => _draftPick;
            
            set => SetField(ref _draftPick, value);
        }

        private Thickness _margin;
        public Thickness Margin
        {
            get => _margin;

            set => SetField(ref _margin, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                // The field is written before RefreshModel so the brush choice sees the new value.
                // The menu is reinitialized afterwards, which requires TransfersScreenModel and
                // its MenuControlModel to be set.
                SetField(ref _isSelected, value);
                
                RefreshModel();
                
                TransfersScreenModel.MenuControlModel.InitializeModel();

            }
        }
        
        private string _seasonText;
        public string SeasonText
        {
            get => _seasonText;
            
            set => SetField(ref _seasonText, value);
        }
        
        private string _roundText;
        public string RoundText
        {
            get => _roundText;
            
            set => SetField(ref _roundText, value);
        }
        
        private LogoWithTextControlModel _clubControlModel;
        public LogoWithTextControlModel ClubControlModel
        {
            get => _clubControlModel;
            
            set => SetField(ref _clubControlModel, value);
        }
        
        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            
            set => SetField(ref _backgroundBrush, value);
        }
        
        #endregion

        public TransfersScreen_TradeTableControl_DraftPickItemControlModel(TransfersScreenModel transfersScreenModel, int index, bool newGroup, GameDraftPick draftPick)
        {
            TransfersScreenModel = transfersScreenModel;
            Index = index;
            NewGroup = newGroup;
            DraftPick = draftPick;

            InitializeModel();
        }
        
        #region Initialization
        
        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }
            LockInitialization();

            // A 20-unit top margin separates season groups; every other row gets a zero Thickness.
            Margin = NewGroup ? new Thickness(0, 20, 0, 0) : new Thickness();

            SeasonText = DraftPick.SeasonYear.ToSeasonString();
            // Round 2 yields "2. " followed by the localized round word in lower case.
            RoundText = $"{DraftPick.Round}. {GameLanguageService.Get("round").ToLower()}";

            ClubControlModel = new LogoWithTextControlModel(DraftPick.OriginalClub);

            // IsSelected is still false at construction, so the first brush is always one of the
            // two stripe colours.
            RefreshModel();
            
            UnlockInitialization();
        }
        #endregion
        
        #region Refresh
        
        public void RefreshModel()
        {
            // Returns while IsRefreshLocked is true, so a refresh triggered during another refresh
            // does nothing.
            if (IsRefreshLocked)
            {
                return;
            }
            LockRefresh();

            // Selection overrides striping. Unselected rows alternate by Index parity: Index 3
            // gives 3 % 2 = 1 and the dark brush, while Index 4 gives the light one. Because Index
            // counts the whole list, striping continues across season groups.
            BackgroundBrush = IsSelected ? ColorTheme.GetBrush("brush-user-background") : Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            
            UnlockRefresh();
        }
        #endregion
    }
    
    
}
