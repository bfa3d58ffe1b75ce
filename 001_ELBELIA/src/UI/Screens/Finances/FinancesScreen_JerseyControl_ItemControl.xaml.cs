/*
 * An item control in the finances jersey area that loads its XAML and reads DataContext as a
 * FinancesScreen_JerseyControl_ItemControlModel, or null if it is another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FinancesScreen_JerseyControl_ItemControl : UserControl
    {
        public FinancesScreen_JerseyControl_ItemControlModel Model { get { return DataContext as FinancesScreen_JerseyControl_ItemControlModel; } }

        public FinancesScreen_JerseyControl_ItemControl()
        {
            InitializeComponent();
        }
    }
}
