/*
 * Builds the finances screen from XAML and exposes DataContext as a FinancesScreenModel, or null
 * when DataContext holds another type.
 */
using System.Windows;
using System.Windows.Controls;
using ELBELIA.UI;

namespace ELBELIA.UI
{
    public partial class FinancesScreen : UserControl
    {
        public FinancesScreenModel Model { get { return DataContext as FinancesScreenModel; } }

        public FinancesScreen()
        {
            InitializeComponent();
        }
    }
}
