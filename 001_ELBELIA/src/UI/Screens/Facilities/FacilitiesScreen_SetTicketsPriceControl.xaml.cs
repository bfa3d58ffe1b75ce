/*
 * Loads the XAML layout and hands a left-button press on the back button to the bound model's
 * BackButtonClickAction. Model is null for any other DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_SetTicketsPriceControl : UserControl
    {
        public FacilitiesScreen_SetTicketsPriceControlModel Model => DataContext as FacilitiesScreen_SetTicketsPriceControlModel;

        public FacilitiesScreen_SetTicketsPriceControl() => InitializeComponent();

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BackButtonClickAction();
    }
}
