/*
 * Loads the XAML layout; Model is the DataContext as the offers control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_OffersControl : UserControl
    {
        public FinancesScreen_OffersControlModel Model => DataContext as FinancesScreen_OffersControlModel;

        public FinancesScreen_OffersControl() => InitializeComponent();
    }
}
