/*
 * Loads its XAML; Model is DataContext cast to its model type, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class StatisticsScreen : UserControl
    {
        public StatisticsScreenModel Model => DataContext as StatisticsScreenModel;

        public StatisticsScreen() => InitializeComponent();
    }
}
