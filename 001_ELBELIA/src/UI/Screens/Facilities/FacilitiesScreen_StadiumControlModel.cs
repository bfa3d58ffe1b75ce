using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT.Database;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    /// <summary>
    /// Stadium overview that shows the club image and one item per facility slot, numbered 1 to 6.
    /// </summary>
    public class FacilitiesScreen_StadiumControlModel : BaseModel
    {
        #region Fields, getters, properties

        private FacilitiesScreenModel _facilitiesScreenModel;
        private byte[] _clubImage;
        private SmartCollection<FacilitiesScreen_StadiumControl_ItemControlModel> _itemControlModelCollection;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get { return _facilitiesScreenModel; }
            set { SetField(ref _facilitiesScreenModel, value, nameof(FacilitiesScreenModel)); }
        }

        public byte[] ClubImage
        {
            get { return _clubImage; }
            set { SetField(ref _clubImage, value, nameof(ClubImage)); }
        }

        public SmartCollection<FacilitiesScreen_StadiumControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value, nameof(ItemControlModelCollection)); }
        }

        #endregion

        #region Constructors

        public FacilitiesScreen_StadiumControlModel()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Content is built only when visibility is Visible. Any other value leaves the language
        /// texts, the image and the item collection unset.
        /// </summary>
        public FacilitiesScreen_StadiumControlModel(FacilitiesScreenModel facilitiesScreenModel, Visibility visibility)
        {
            FacilitiesScreenModel = facilitiesScreenModel;
            Visibility = visibility;

            if (Visibility == Visibility.Visible)
            {
                InitializeModel();
            }
        }

        #endregion

        #region InitializeModel method

        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            Language = new
            {
                Stadium = GameLanguageService.Get("stadium"),
                Facilities = GameLanguageService.Get("facilities")
            };

            ClubImage = GameDatabaseService.User.Club.Image;

            // Slots are fixed at 1 to 6, matching the slot numbers that the parent's build and
            // upgrade modes map to. Each item reads its own facility, upgrade and lock state when
            // it is constructed.
            var itemControlModelList = new List<FacilitiesScreen_StadiumControl_ItemControlModel>
            {
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 1),
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 2),
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 3),
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 4),
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 5),
                new FacilitiesScreen_StadiumControl_ItemControlModel(FacilitiesScreenModel, 6)
            };

            ItemControlModelCollection = new SmartCollection<FacilitiesScreen_StadiumControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            UnlockInitialization();
        }

        #endregion
    }
}
