/*
 * Loads the XAML layout; Model casts the DataContext to the playoff control model, giving null on
 * mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_PlayoffControl : UserControl
    {
        public NationTournamentScreen_PlayoffControlModel Model => DataContext as NationTournamentScreen_PlayoffControlModel;

        public NationTournamentScreen_PlayoffControl() => InitializeComponent();
    }
}
