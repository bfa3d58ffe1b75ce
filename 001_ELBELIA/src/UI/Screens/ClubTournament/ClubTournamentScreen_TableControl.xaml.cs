/*
 * Loads the XAML layout; Model is the DataContext as the table control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_TableControl : UserControl
    {
        public ClubTournamentScreen_TableControlModel Model => DataContext as ClubTournamentScreen_TableControlModel;

        public ClubTournamentScreen_TableControl() => InitializeComponent();
    }
}
