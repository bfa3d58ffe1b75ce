/*
 * Loads one item's XAML; Model casts DataContext with as, so another type gives null rather than
 * an exception.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_NationMatchesControl_ItemControl : UserControl
    {
        public TeamScreen_NationMatchesControl_ItemControlModel Model => DataContext as TeamScreen_NationMatchesControl_ItemControlModel;

        public TeamScreen_NationMatchesControl_ItemControl() => InitializeComponent();
    }
}
