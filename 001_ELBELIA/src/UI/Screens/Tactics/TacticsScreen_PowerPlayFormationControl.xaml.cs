/*
 * Power-play panel code-behind; Model casts the DataContext to its model type, giving null for any
 * other type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_PowerPlayFormationControl : UserControl
    {
        public TacticsScreen_PowerPlayFormationControlModel Model => DataContext as TacticsScreen_PowerPlayFormationControlModel;

        public TacticsScreen_PowerPlayFormationControl() => InitializeComponent();
    }
}
