/*
 * Loads the XAML layout for one price item and hands a left-button press on its set button to the
 * bound model's SetButtonClickAction. Model is null for other DataContexts.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_SetTicketsPriceControl_ItemControl : UserControl
    {
        public FacilitiesScreen_SetTicketsPriceControl_ItemControlModel Model => DataContext as FacilitiesScreen_SetTicketsPriceControl_ItemControlModel;

        public FacilitiesScreen_SetTicketsPriceControl_ItemControl() => InitializeComponent();

        private void SetButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SetButtonClickAction();
    }
}
