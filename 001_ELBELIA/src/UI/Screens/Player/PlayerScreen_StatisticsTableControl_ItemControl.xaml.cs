/*
 * Loads the XAML for one item; Model exposes DataContext as its model, and is null when
 * DataContext is of another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_StatisticsTableControl_ItemControl : UserControl
    {
        public PlayerScreen_StatisticsTableControl_ItemControlModel Model => DataContext as PlayerScreen_StatisticsTableControl_ItemControlModel;

        public PlayerScreen_StatisticsTableControl_ItemControl() => InitializeComponent();
    }
}
