/*
 * Loads the XAML layout for one playoff item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_PlayoffControl_ItemControl : UserControl
    {
        public ClubTournamentScreen_PlayoffControl_ItemControlModel Model => DataContext as ClubTournamentScreen_PlayoffControl_ItemControlModel;

        public ClubTournamentScreen_PlayoffControl_ItemControl() => InitializeComponent();
    }
}
