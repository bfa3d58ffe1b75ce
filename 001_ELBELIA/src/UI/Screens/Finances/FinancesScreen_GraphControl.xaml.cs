/*
 * Loads the finances graph control from XAML; Model is DataContext cast to
 * FinancesScreen_GraphControlModel, and null for any other type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_GraphControl : UserControl
    {
        public FinancesScreen_GraphControlModel Model { get { return DataContext as FinancesScreen_GraphControlModel; } }

        public FinancesScreen_GraphControl()
        {
            InitializeComponent();
        }
    }
}
