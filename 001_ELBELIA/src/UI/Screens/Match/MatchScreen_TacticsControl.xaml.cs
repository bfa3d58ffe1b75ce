/*
 * Loads the XAML layout; Model is the DataContext as the tactics control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MatchScreen_TacticsControl : UserControl
    {
        public MatchScreen_TacticsControlModel Model => DataContext as MatchScreen_TacticsControlModel;

        public MatchScreen_TacticsControl() => InitializeComponent();
    }
}
