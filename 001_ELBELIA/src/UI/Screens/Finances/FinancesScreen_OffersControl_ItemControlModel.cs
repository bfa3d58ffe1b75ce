using System.Windows;
using System.Windows.Media;
using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    /// <summary>
    /// A single row in the sponsor offers list. It displays one offer and can accept it.
    /// </summary>
    public class FinancesScreen_OffersControl_ItemControlModel : BaseModel
    {
        #region Backing Fields

        private FinancesScreenModel _financesScreenModel;
        private int _index;
        private GameUserSponsorOffer _offer;
        private byte[] _sponsorImage;
        private string _sponsorName;
        private string _sponsorMoney;
        private string _sponsorMonths;
        private string _sponsorTotalMoney;
        private string _offerExpiration;
        private Visibility _newOfferVisibility;
        private SolidColorBrush _backgroundBrush;
        private ButtonModel _acceptButtonModel;

        #endregion

        #region Properties

        public FinancesScreenModel FinancesScreenModel
        {
            get { return _financesScreenModel; }
            set { SetField(ref _financesScreenModel, value); }
        }

        public int Index
        {
            get { return _index; }
            set { SetField(ref _index, value); }
        }

        public GameUserSponsorOffer Offer
        {
            get { return _offer; }
            set { SetField(ref _offer, value); }
        }

        public byte[] SponsorImage
        {
            get { return _sponsorImage; }
            set { SetField(ref _sponsorImage, value); }
        }

        public string SponsorName
        {
            get { return _sponsorName; }
            set { SetField(ref _sponsorName, value); }
        }

        public string SponsorMoney
        {
            get { return _sponsorMoney; }
            set { SetField(ref _sponsorMoney, value); }
        }

        public string SponsorMonths
        {
            get { return _sponsorMonths; }
            set { SetField(ref _sponsorMonths, value); }
        }

        public string SponsorTotalMoney
        {
            get { return _sponsorTotalMoney; }
            set { SetField(ref _sponsorTotalMoney, value); }
        }

        public string OfferExpiration
        {
            get { return _offerExpiration; }
            set { SetField(ref _offerExpiration, value); }
        }

        public Visibility NewOfferVisibility
        {
            get { return _newOfferVisibility; }
            set { SetField(ref _newOfferVisibility, value); }
        }

        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }

        public ButtonModel AcceptButtonModel
        {
            get { return _acceptButtonModel; }
            set { SetField(ref _acceptButtonModel, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The index is the offer's position in the sorted list and is used only for striping. The
        /// offer must be non-null because InitializeModel dereferences it without a check.
        /// </summary>
        public FinancesScreen_OffersControl_ItemControlModel(FinancesScreenModel financesScreenModel, int index, GameUserSponsorOffer offer)
        {
            FinancesScreenModel = financesScreenModel;
            Index = index;
            Offer = offer;

            InitializeModel();
        }

        #endregion

        #region Instance Methods

        #region Initialize Model

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;

            LockInitialization();

            // The sponsor may be null, in which case the image and name stay null while the money
            // figures still show.
            var gameSponsor = Offer.Sponsor;

            SponsorImage = gameSponsor?.Image;
            SponsorName = gameSponsor?.Name;
            SponsorMoney = Offer.Money.ToMoneyString(false, true, true);
            SponsorMonths = Offer.Months.ToMonths();
            SponsorTotalMoney = Offer.TotalMoney.ToMoneyString(false, false, true);
            OfferExpiration = Offer.ExpirationDate.ToMonthsDays();
            // Reads the flag before the offers panel clears it after building the rows.
            NewOfferVisibility = Offer.IsOfferNew.ToVisibility();

            // Even indexes get the light background and odd ones the dark one: 0 light, 1 dark, 2
            // light.
            BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            AcceptButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("accept_offer"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };

            UnlockInitialization();
        }

        #endregion

        #region Click Actions

        /// <summary>
        /// The acceptance must come before the rebuild so the refreshed screen reads the updated
        /// offers and income. The rebuild replaces every row model, this one included.
        /// </summary>
        public void AcceptButtonClickAction()
        {
            GameSponsorService.AcceptUserSponsorOffer(Offer.Id);

            FinancesScreenModel.InitializeModel();
        }

        #endregion

        #endregion
    }
}
