/*
 * Loads one item's XAML; Model is DataContext cast with as, so any other type or no context gives
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_PotentialGroupsControl_ItemControl : UserControl
    {
        public TeamScreen_PotentialGroupsControl_ItemControlModel Model => DataContext as TeamScreen_PotentialGroupsControl_ItemControlModel;

        public TeamScreen_PotentialGroupsControl_ItemControl() => InitializeComponent();
    }
}
