/*
 * Supplies the jersey panel of the sponsors finances view with the user's club image, the club's
 * foreground and background brushes, and one item model per sponsor slot. InitializeModel runs
 * from the constructor, reads the club from GameDatabaseService.User, and fills
 * ItemControlModelCollection with six item models numbered 1 to 6. Each item looks up its own
 * slot's contract while it is being constructed.
 */
using System.Windows.Media;
using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Database;
using System.Collections.Generic;
using System.Linq.Expressions;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    public class FinancesScreen_JerseyControlModel : BaseModel
    {
        #region Backing Fields

        private byte[] _clubImage;

        private SolidColorBrush _clubForegroundBrush;

        private SolidColorBrush _clubBackgroundBrush;

        private SmartCollection<FinancesScreen_JerseyControl_ItemControlModel> _itemControlModelCollection;

        #endregion

        #region Properties

        public byte[] ClubImage
        {
            get { return _clubImage; }
            set { SetField(ref _clubImage, value); }
        }
        public SolidColorBrush ClubForegroundBrush
        {
            get { return _clubForegroundBrush; }
            set { SetField(ref _clubForegroundBrush, value); }
        }

        public SolidColorBrush ClubBackgroundBrush
        {
            get { return _clubBackgroundBrush; }
            set { SetField(ref _clubBackgroundBrush, value); }
        }

        /// <summary>
        /// After InitializeModel, this holds six entries in slot order 1 to 6, one for each sponsor
        /// position on the jersey.
        /// </summary>
        public SmartCollection<FinancesScreen_JerseyControl_ItemControlModel> ItemControlModelCollection
        {
            get { return _itemControlModelCollection; }
            set { SetField(ref _itemControlModelCollection, value); }
        }

        #endregion

        #region Constructors

        public FinancesScreen_JerseyControlModel()
        {
            InitializeModel();
        }

        #endregion

        #region Instance Methods

        #region Initialize Model

        public void InitializeModel()
        {
            // Returns without doing anything while the initialization lock is held. Otherwise the
            // lock is taken here and released only after the collection is built.
            if (IsInitializationLocked) return;

            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("sponsors"));

            ClubImage = GameDatabaseService.User.Club.Image;
            ClubForegroundBrush = GameDatabaseService.User.Club.ForegroundColorBrush;
            ClubBackgroundBrush = GameDatabaseService.User.Club.BackgroundColorBrush;

            // Slot numbers are hard-coded 1 to 6. Each constructor immediately runs its own
            // contract lookup, so building this list queries the user's sponsor contracts once per
            // slot.
            var sponsorSlotsSource = new List<FinancesScreen_JerseyControl_ItemControlModel>()
            {
                new FinancesScreen_JerseyControl_ItemControlModel(1),
                new FinancesScreen_JerseyControl_ItemControlModel(2),
                new FinancesScreen_JerseyControl_ItemControlModel(3),
                new FinancesScreen_JerseyControl_ItemControlModel(4),
                new FinancesScreen_JerseyControl_ItemControlModel(5),
                new FinancesScreen_JerseyControl_ItemControlModel(6)
            };

            // A new collection is assigned before the items are added, so any earlier collection
            // is replaced rather than cleared.
            ItemControlModelCollection = new SmartCollection<FinancesScreen_JerseyControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(sponsorSlotsSource);

            UnlockInitialization();
        }

        #endregion

        #endregion
    }
}
