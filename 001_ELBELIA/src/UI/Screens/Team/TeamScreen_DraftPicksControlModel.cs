/*
 * Builds the model for the draft picks widget: one item model per pick, plus localized titles and
 * a flag for showing the alternative controls when there are no picks. The parameterless
 * constructor only hides the widget and does not initialize it. The list constructor makes the
 * widget visible and runs InitializeModel right away. InitializeModel holds the base class's
 * initialization lock while it rebuilds, so a call made while the lock is held returns without
 * changes.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Windows;

namespace ELBELIA.UI {
    public class TeamScreen_DraftPicksControlModel : BaseModel {
        private List<GameDraftPick> _draftPickList;
        public List<GameDraftPick> DraftPickList {
            get { return _draftPickList; }
            set { SetField(ref _draftPickList, value); }
        }
        private SmartCollection<TeamScreen_DraftPicksControl_ItemControlModel> _itemControlModelCollection;
        public SmartCollection<TeamScreen_DraftPicksControl_ItemControlModel> ItemControlModelCollection {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value); }
        }

        public TeamScreen_DraftPicksControlModel() {
            Visibility = Visibility.Collapsed;
        }

        public TeamScreen_DraftPicksControlModel(List<GameDraftPick> draftPickList) {
            Visibility = Visibility.Visible;
            DraftPickList = draftPickList;
            InitializeModel();
        }

        public void InitializeModel() {
            // The lock is taken just below and released at the end, so a call made while a rebuild
            // is running does nothing.
            if (IsInitializationLocked) {
                return;
            }

            LockInitialization();
            Language = new {
                Title = GameLanguageService.Get("draft_picks"),
                NoDraftPicksMessage = GameLanguageService.Get("no_draft_picks")
            };

            var itemControlModelList = new List<TeamScreen_DraftPicksControl_ItemControlModel>();

            // DraftPickList must be set before this runs. The parameterless constructor leaves it
            // unset and never reaches this point. Each item receives its zero-based position in
            // the list as its index.
            for (int i = 0; i < DraftPickList.Count; i++) {
                itemControlModelList.Add(new TeamScreen_DraftPicksControl_ItemControlModel(i, DraftPickList[i]));
            }

            // A new collection replaces the old one and is then filled in a single AddRange,
            // rather than adding items to the bound collection one at a time.
            ItemControlModelCollection = new SmartCollection<TeamScreen_DraftPicksControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // The alternative controls become visible only when no picks were built, that is, for
            // an empty DraftPickList.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();
            UnlockInitialization();
        }
    }
}
