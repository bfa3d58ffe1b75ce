/*
 * Loads one item's XAML; Model is DataContext seen as its model type, and is null when DataContext
 * is something else.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_ClubMatchesControl_ItemControl : UserControl
    {
        public TeamScreen_ClubMatchesControl_ItemControlModel Model => DataContext as TeamScreen_ClubMatchesControl_ItemControlModel;

        public TeamScreen_ClubMatchesControl_ItemControl() => InitializeComponent();
    }
}
