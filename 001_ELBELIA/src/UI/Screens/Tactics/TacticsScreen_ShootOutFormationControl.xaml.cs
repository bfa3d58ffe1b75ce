/*
 * Shootout panel code-behind; Model is the DataContext cast to its model type, or null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_ShootOutFormationControl : UserControl
    {
        public TacticsScreen_ShootOutFormationControlModel Model => DataContext as TacticsScreen_ShootOutFormationControlModel;

        public TacticsScreen_ShootOutFormationControl() => InitializeComponent();
    }
}
