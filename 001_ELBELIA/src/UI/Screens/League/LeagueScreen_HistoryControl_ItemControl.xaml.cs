/*
 * Loads the XAML layout for one history item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_HistoryControl_ItemControl : UserControl
    {
        public LeagueScreen_HistoryControl_ItemControlModel Model => DataContext as LeagueScreen_HistoryControl_ItemControlModel;

        public LeagueScreen_HistoryControl_ItemControl() => InitializeComponent();
    }
}
