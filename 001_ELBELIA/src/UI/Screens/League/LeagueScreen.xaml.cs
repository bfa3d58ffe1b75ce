/*
 * Loads the XAML layout; Model is the DataContext as LeagueScreenModel, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen : UserControl
    {
        public LeagueScreenModel Model => DataContext as LeagueScreenModel;

        public LeagueScreen() => InitializeComponent();
    }
}
