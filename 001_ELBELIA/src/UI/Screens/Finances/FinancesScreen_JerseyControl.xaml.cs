/*
 * Loads the XAML layout; Model is the DataContext as the jersey control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_JerseyControl : UserControl
    {
        public FinancesScreen_JerseyControlModel Model => DataContext as FinancesScreen_JerseyControlModel;

        public FinancesScreen_JerseyControl() => InitializeComponent();
    }
}
