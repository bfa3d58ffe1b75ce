/*
 * Loads the XAML layout; Model casts the DataContext to the table control model, giving null on
 * mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_TableControl : UserControl
    {
        public NationTournamentScreen_TableControlModel Model => DataContext as NationTournamentScreen_TableControlModel;

        public NationTournamentScreen_TableControl() => InitializeComponent();
    }
}
