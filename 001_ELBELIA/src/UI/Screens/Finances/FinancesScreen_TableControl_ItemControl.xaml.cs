/*
 * Loads the XAML layout for one table item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_TableControl_ItemControl : UserControl
    {
        public FinancesScreen_TableControl_ItemControlModel Model => DataContext as FinancesScreen_TableControl_ItemControlModel;

        public FinancesScreen_TableControl_ItemControl() => InitializeComponent();
    }
}
