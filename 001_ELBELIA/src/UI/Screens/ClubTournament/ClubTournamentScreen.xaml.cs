/*
 * Loads the XAML layout; Model is the DataContext as a ClubTournamentScreenModel, or null
 * otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen : UserControl
    {
        public ClubTournamentScreenModel Model => DataContext as ClubTournamentScreenModel;

        public ClubTournamentScreen() => InitializeComponent();
    }
}
