/*
 * Loads the XAML layout; Model casts the DataContext to the playoff control model, giving null on
 * mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_PlayoffControl : UserControl
    {
        public ClubTournamentScreen_PlayoffControlModel Model => DataContext as ClubTournamentScreen_PlayoffControlModel;

        public ClubTournamentScreen_PlayoffControl() => InitializeComponent();
    }
}
