/*
 * Matches panel code-behind; Model is the DataContext cast to its model type, or null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_MatchesControl : UserControl
    {
        public TacticsScreen_MatchesControlModel Model => DataContext as TacticsScreen_MatchesControlModel;

        public TacticsScreen_MatchesControl() => InitializeComponent();
    }
}
