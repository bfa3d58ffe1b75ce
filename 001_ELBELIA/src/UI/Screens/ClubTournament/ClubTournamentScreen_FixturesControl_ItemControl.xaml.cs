/*
 * Loads the XAML layout for one fixtures item; Model is the DataContext cast to its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ClubTournamentScreen_FixturesControl_ItemControl : UserControl
    {
        public ClubTournamentScreen_FixturesControl_ItemControlModel Model => DataContext as ClubTournamentScreen_FixturesControl_ItemControlModel;

        public ClubTournamentScreen_FixturesControl_ItemControl() => InitializeComponent();
    }
}
