/*
 * Loads one item's XAML; Model gives DataContext as its model, or null if it is unset or of
 * another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_DraftPicksControl_ItemControl : UserControl
    {
        public TeamScreen_DraftPicksControl_ItemControlModel Model => DataContext as TeamScreen_DraftPicksControl_ItemControlModel;

        public TeamScreen_DraftPicksControl_ItemControl() => InitializeComponent();
    }
}
