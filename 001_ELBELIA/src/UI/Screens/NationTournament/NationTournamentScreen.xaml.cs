/*
 * Loads the XAML layout; Model is the DataContext as NationTournamentScreenModel, or null
 * otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen : UserControl
    {
        public NationTournamentScreenModel Model => DataContext as NationTournamentScreenModel;

        public NationTournamentScreen() => InitializeComponent();
    }
}
