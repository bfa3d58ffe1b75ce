/*
 * Loads the XAML layout for one history item; Model is the DataContext cast to its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_HistoryControl_ItemControl : UserControl
    {
        public NationTournamentScreen_HistoryControl_ItemControlModel Model => DataContext as NationTournamentScreen_HistoryControl_ItemControlModel;

        public NationTournamentScreen_HistoryControl_ItemControl() => InitializeComponent();
    }
}
