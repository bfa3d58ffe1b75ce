/*
 * An offer item control that loads its XAML and passes each left mouse press on its accept handler
 * to the model's AcceptButtonClickAction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_OffersControl_ItemControl : UserControl
    {
        public FinancesScreen_OffersControl_ItemControlModel Model { get { return DataContext as FinancesScreen_OffersControl_ItemControlModel; } }

        public FinancesScreen_OffersControl_ItemControl()
        {
            InitializeComponent();
        }

        void AcceptButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DataContext must be a FinancesScreen_OffersControl_ItemControlModel here; otherwise
            // Model is null and the call throws.
            Model.AcceptButtonClickAction();
        }
    }
}
