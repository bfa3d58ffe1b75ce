/*
 * Represents one jersey sponsor slot. Given a slot number, it finds the user's active sponsor
 * contract for that slot and exposes the sponsor's image, the formatted payment and the time left,
 * or marks the slot as empty. Two visibility flags switch the view between filled-slot and
 * empty-slot controls.
 */
using System.Linq;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using System.Linq.Expressions;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    public class FinancesScreen_JerseyControl_ItemControlModel : BaseModel
    {
        #region Backing Fields

        private int _slot;
        private string _sponsorMoney;
        private byte[] _sponsorImage;
        private string _sponsorExpiration;

        #endregion

        #region Properties

        public int Slot
        {
            get { return _slot; }
            set { SetField(ref _slot, value); }
        }

        public string SponsorMoney
        {
            get { return _sponsorMoney; }
            set { SetField(ref _sponsorMoney, value); }
        }

        public byte[] SponsorImage
        {
            get { return _sponsorImage; }
            set { SetField(ref _sponsorImage, value); }
        }

        public string SponsorExpiration
        {
            get { return _sponsorExpiration; }
            set { SetField(ref _sponsorExpiration, value); }
        }

        #endregion

        #region Constructors

        public FinancesScreen_JerseyControl_ItemControlModel(int slot)
        {
            // Slot must be assigned before InitializeModel runs, because the contract query
            // filters on it.
            Slot = slot;

            InitializeModel();
        }

        #endregion

        #region Instance Methods

        #region Initialize Model

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;

            LockInitialization();

            // Takes the first contract, in list order, whose Slot matches and which is not
            // expired. For example, if slot 3 holds one expired and one active contract, the
            // active one is chosen. If nothing matches, the result is null.
            var gameUserSponsorContract = GameDatabaseService.GetUserSponsorContractList(false).FirstOrDefault(x => x.Slot == Slot && x.IsExpired == false);

            if (gameUserSponsorContract != null)
            {
                var gameSponsor = GameDatabaseService.GetSponsor(gameUserSponsorContract.Sponsor.Id);

                SponsorMoney = gameUserSponsorContract.Money.ToMoneyString(false, true, true);
                SponsorImage = gameSponsor.Image;
                SponsorExpiration = gameUserSponsorContract.ExpirationDate.ToMonthsDays();
            }

            // Exactly one of the two control groups is visible. The main controls show a filled
            // slot, and the alternative controls show an empty slot, where the sponsor fields stay
            // unset.
            MainControlsVisibility = (gameUserSponsorContract != null).ToVisibility();
            AlternativeControlsVisibility = (gameUserSponsorContract == null).ToVisibility();

            UnlockInitialization();
        }

        #endregion

        #endregion
    }
}
