/*
 * Builds the view model for the ticket price picker, which holds one item model per price level
 * and a back button. Every item shares the same parent FacilitiesScreenModel, so a choice made in
 * any row can switch the parent screen. The parameterless constructor leaves the control collapsed
 * and empty. The second constructor builds it only when it is created visible, so a hidden
 * instance stays empty until InitializeModel is called. The back action only changes the parent's
 * mode and rebuilds the parent; it does not touch the user's data.
 */
using ELBELIA.RT;
using ELBELIA.RT.Database;
using System.Collections.Generic;
using System.Windows;
using ELBELIA.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class FacilitiesScreen_SetTicketsPriceControlModel : BaseModel
    {
        private FacilitiesScreenModel _facilitiesScreenModel;
        private SmartCollection<FacilitiesScreen_SetTicketsPriceControl_ItemControlModel> _itemControlModelCollection;
        private ButtonModel _backButtonModel;

        public FacilitiesScreenModel FacilitiesScreenModel
        {
            get => _facilitiesScreenModel;
            set => SetField(ref _facilitiesScreenModel, value);
        }

        public SmartCollection<FacilitiesScreen_SetTicketsPriceControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        public ButtonModel BackButtonModel
        {
            get => _backButtonModel;
            set => SetField(ref _backButtonModel, value);
        }

        public FacilitiesScreen_SetTicketsPriceControlModel()
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// A hidden control skips building its rows here, so the caller must call InitializeModel
        /// before showing it.
        /// </summary>
        public FacilitiesScreen_SetTicketsPriceControlModel(FacilitiesScreenModel facilitiesScreenModel, System.Windows.Visibility visibility)
        {
            FacilitiesScreenModel = facilitiesScreenModel;

            Visibility = visibility;

            if (Visibility == System.Windows.Visibility.Visible)
            {
                InitializeModel();
            }
        }

        /// <summary>
        /// Returns at once while IsInitializationLocked is set. Otherwise it locks, fills Language,
        /// the rows and the back button, then unlocks, so a nested call made during the build does
        /// nothing.
        /// </summary>
        public void InitializeModel()
        {
            if (IsInitializationLocked)
            {
                return;
            }

            LockInitialization();

            Language = new 
            { 
                Tickets = GameLanguageService.Get("tickets"),
                Attendance = GameLanguageService.Get("attendance"),
                TicketsIncome = GameLanguageService.Get("tickets_income"),
                Options = GameLanguageService.Get("options"),
            };

            // The order of this list is the display order, from VeryLow to VeryHigh. Each item
            // builds itself in its own constructor, so each one reads the user's current price
            // once, at this moment.
            List<FacilitiesScreen_SetTicketsPriceControl_ItemControlModel> itemControlModelCollection = new List<FacilitiesScreen_SetTicketsPriceControl_ItemControlModel>()
            {
                new FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel, RT.Database.Common.EGameTicketsPrice.VeryLow),
                new FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel, RT.Database.Common.EGameTicketsPrice.Low),
                new FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel, RT.Database.Common.EGameTicketsPrice.Normal),
                new FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel, RT.Database.Common.EGameTicketsPrice.High),
                new FacilitiesScreen_SetTicketsPriceControl_ItemControlModel(FacilitiesScreenModel, RT.Database.Common.EGameTicketsPrice.VeryHigh)
            };

            // A fresh collection replaces the old one instead of being added to, so calling
            // InitializeModel again does not duplicate rows.
            ItemControlModelCollection = new SmartCollection<FacilitiesScreen_SetTicketsPriceControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelCollection);

            BackButtonModel = new ButtonModel()
            {
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                Text = GameLanguageService.Get("back"),
            };

            UnlockInitialization();
        }

        /// <summary>
        /// Returns the parent to its Info mode and rebuilds it; the chosen price is left unchanged.
        /// </summary>
        public void BackButtonClickAction()
        {
            FacilitiesScreenModel.ScreenMode = EFacilitiesScreenMode.Info;
            FacilitiesScreenModel.InitializeModel();
        }
    }
}
