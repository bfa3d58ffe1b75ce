/*
 * Loads the XAML layout; Model casts the DataContext to the history control model, giving null on
 * mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_HistoryControl : UserControl
    {
        public ClubTournamentScreen_HistoryControlModel Model => DataContext as ClubTournamentScreen_HistoryControlModel;

        public ClubTournamentScreen_HistoryControl() => InitializeComponent();
    }
}
