/*
 * Code-behind for one match row; Model is the DataContext cast to the row's model type, or null
 * otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_MatchesControl_ItemControl : UserControl
    {
        public TacticsScreen_MatchesControl_ItemControlModel Model => DataContext as TacticsScreen_MatchesControl_ItemControlModel;

        public TacticsScreen_MatchesControl_ItemControl() => InitializeComponent();
    }
}
