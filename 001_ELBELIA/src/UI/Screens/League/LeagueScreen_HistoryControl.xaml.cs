/*
 * Loads the XAML layout; Model is the DataContext as the history control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_HistoryControl : UserControl
    {
        public LeagueScreen_HistoryControlModel Model => DataContext as LeagueScreen_HistoryControlModel;

        public LeagueScreen_HistoryControl() => InitializeComponent();
    }
}
