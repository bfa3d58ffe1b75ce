using System.Linq;
using System.Collections.Generic;
using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    /// <summary>
    /// Lists the user's sponsor offers. It passes the root screen model to each row so that an
    /// accepted offer can refresh the screen.
    /// </summary>
    public class FinancesScreen_OffersControlModel : BaseModel
    {
        #region Backing Fields

        private FinancesScreenModel _financesScreenModel;

        private SmartCollection<FinancesScreen_OffersControl_ItemControlModel> _itemControlModelCollection;

        #endregion

        #region Properties

        public FinancesScreenModel FinancesScreenModel
        {
            get { return _financesScreenModel; }
            set { SetField(ref _financesScreenModel, value); }
        }

        public SmartCollection<FinancesScreen_OffersControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value); }
        }

        #endregion

        #region Constructors

        public FinancesScreen_OffersControlModel(FinancesScreenModel financesScreenModel)
        {
            FinancesScreenModel = financesScreenModel;

            InitializeModel();
        }

        #endregion

        #region Instance Methods

        #region Initialize Model

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;

            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("offer"), GameLanguageService.Get("empty_results"));

            // Offers are sorted by slot, with the highest total first within a slot. Row indexes,
            // and therefore the striping, follow this order.
            List<GameUserSponsorOffer> userSponsorOfferList = GameDatabaseService.GetUserSponsorOfferList(false)
                .OrderBy(x => x.Slot)
                .ThenByDescending(x => x.TotalMoney)
                .ToList();

            // Rows read IsOfferNew while they are built here, before the flags are cleared below.
            // The new marker shows on this visit and disappears on the next rebuild.
            var offersSource = new List<FinancesScreen_OffersControl_ItemControlModel>();
            for (int i = 0; i < userSponsorOfferList.Count; i++)
            {
                offersSource.Add(new FinancesScreen_OffersControl_ItemControlModel(FinancesScreenModel, i, userSponsorOfferList[i]));
            }

            ItemControlModelCollection = new SmartCollection<FinancesScreen_OffersControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(offersSource);

            // The alternative controls (the empty-results text) are shown only when there are no
            // offers.
            AlternativeControlsVisibility = (ItemControlModelCollection.Count == 0).ToVisibility();

            // The offers have been seen: the banner's warning goes out
            userSponsorOfferList.ForEach(x => x.IsOfferNew = false);

            UnlockInitialization();
        }

        #endregion

        #endregion
    }
}
