/*
 * Penalty-kill panel code-behind; Model is the DataContext cast to its model type, or null when it
 * is another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_PenaltyKillFormationControl : UserControl
    {
        public TacticsScreen_PenaltyKillFormationControlModel Model => DataContext as TacticsScreen_PenaltyKillFormationControlModel;

        public TacticsScreen_PenaltyKillFormationControl() => InitializeComponent();
    }
}
