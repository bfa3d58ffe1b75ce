/*
 * Formation time panel code-behind; Model is the DataContext cast to its model type, or null
 * otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_SetFormationTimeControl : UserControl
    {
        public TacticsScreen_SetFormationTimeControlModel Model => DataContext as TacticsScreen_SetFormationTimeControlModel;

        public TacticsScreen_SetFormationTimeControl() => InitializeComponent();
    }
}
