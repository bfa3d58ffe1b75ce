/*
 * Loads its XAML; Model returns DataContext as its model type, or null on a mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_NationMatchesControl : UserControl
    {
        public TeamScreen_NationMatchesControlModel Model => DataContext as TeamScreen_NationMatchesControlModel;

        public TeamScreen_NationMatchesControl() => InitializeComponent();
    }
}
