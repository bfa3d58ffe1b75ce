/*
 * Loads its XAML; Model gives DataContext as its model type, or null for anything else.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_StatisticsTableControl : UserControl
    {
        public PlayerScreen_StatisticsTableControlModel Model => DataContext as PlayerScreen_StatisticsTableControlModel;

        public PlayerScreen_StatisticsTableControl() => InitializeComponent();
    }
}
