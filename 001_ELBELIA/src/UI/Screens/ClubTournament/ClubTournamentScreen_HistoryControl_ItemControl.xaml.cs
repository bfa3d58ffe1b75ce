/*
 * Loads the XAML layout for one history item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_HistoryControl_ItemControl : UserControl
    {
        public ClubTournamentScreen_HistoryControl_ItemControlModel Model => DataContext as ClubTournamentScreen_HistoryControl_ItemControlModel;

        public ClubTournamentScreen_HistoryControl_ItemControl() => InitializeComponent();
    }
}
