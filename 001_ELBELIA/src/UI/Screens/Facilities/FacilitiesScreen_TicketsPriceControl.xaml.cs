/*
 * A ticket price control that loads its XAML and passes each left mouse press on its set handler
 * to the model's SetButtonClickAction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_TicketsPriceControl : UserControl
    {
        public FacilitiesScreen_TicketsPriceControlModel Model { get { return DataContext as FacilitiesScreen_TicketsPriceControlModel; } }

        public FacilitiesScreen_TicketsPriceControl()
        {
            InitializeComponent();
        }

        void SetButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This throws if DataContext is not a FacilitiesScreen_TicketsPriceControlModel,
            // because Model is then null.
            Model.SetButtonClickAction();
        }
    }
}
