/*
 * Loads the finances table control from XAML; Model casts DataContext to
 * FinancesScreen_TableControlModel and gives null for other types.
 */
using System.Windows;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_TableControl : UserControl
    {
        public FinancesScreen_TableControlModel Model { get { return DataContext as FinancesScreen_TableControlModel; } }

        public FinancesScreen_TableControl()
        {
            InitializeComponent();
        }
    }
}
