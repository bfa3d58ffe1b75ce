/*
 * Loads the XAML layout for one table item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_TableControl_ItemControl : UserControl
    {
        public ClubTournamentScreen_TableControl_ItemControlModel Model => DataContext as ClubTournamentScreen_TableControl_ItemControlModel;

        public ClubTournamentScreen_TableControl_ItemControl() => InitializeComponent();
    }
}
