/*
 * Loads its XAML; Model is DataContext as its model type, or null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_DraftPicksControl : UserControl
    {
        public TeamScreen_DraftPicksControlModel Model => DataContext as TeamScreen_DraftPicksControlModel;

        public TeamScreen_DraftPicksControl() => InitializeComponent();
    }
}
