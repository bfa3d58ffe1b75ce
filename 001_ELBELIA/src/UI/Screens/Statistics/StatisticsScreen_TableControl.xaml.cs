/*
 * Loads the table's XAML; Model returns DataContext as its model, or null if the types differ.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class StatisticsScreen_TableControl : UserControl
    {
        public StatisticsScreen_TableControlModel Model => DataContext as StatisticsScreen_TableControlModel;

        public StatisticsScreen_TableControl() => InitializeComponent();
    }
}
