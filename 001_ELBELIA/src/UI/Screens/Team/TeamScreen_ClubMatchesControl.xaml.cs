/*
 * Loads its XAML; Model reads DataContext as its model type and gives null on any mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_ClubMatchesControl : UserControl
    {
        public TeamScreen_ClubMatchesControlModel Model => DataContext as TeamScreen_ClubMatchesControlModel;

        public TeamScreen_ClubMatchesControl() => InitializeComponent();
    }
}
