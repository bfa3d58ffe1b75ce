/*
 * Loads its XAML; Model exposes DataContext as its model, or null when the types differ.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_PotentialGroupsControl : UserControl
    {
        public TeamScreen_PotentialGroupsControlModel Model => DataContext as TeamScreen_PotentialGroupsControlModel;

        public TeamScreen_PotentialGroupsControl() => InitializeComponent();
    }
}
