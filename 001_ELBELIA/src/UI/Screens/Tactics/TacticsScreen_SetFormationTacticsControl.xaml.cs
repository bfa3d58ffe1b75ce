/*
 * Code-behind for the formation tactics panel; Model is the DataContext cast to its model type, or
 * null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_SetFormationTacticsControl : UserControl
    {
        public TacticsScreen_SetFormationTacticsControlModel Model => DataContext as TacticsScreen_SetFormationTacticsControlModel;

        public TacticsScreen_SetFormationTacticsControl() => InitializeComponent();
    }
}
