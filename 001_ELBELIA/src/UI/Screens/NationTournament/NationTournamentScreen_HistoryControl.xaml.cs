/*
 * Loads the XAML layout; Model casts the DataContext to the history control model, giving null on
 * mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_HistoryControl : UserControl
    {
        public NationTournamentScreen_HistoryControlModel Model => DataContext as NationTournamentScreen_HistoryControlModel;

        public NationTournamentScreen_HistoryControl() => InitializeComponent();
    }
}
