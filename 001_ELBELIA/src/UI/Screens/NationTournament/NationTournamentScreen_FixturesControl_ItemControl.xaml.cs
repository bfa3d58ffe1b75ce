/*
 * Loads the XAML layout for one fixtures item; Model is the DataContext cast to its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_FixturesControl_ItemControl : UserControl
    {
        public NationTournamentScreen_FixturesControl_ItemControlModel Model => DataContext as NationTournamentScreen_FixturesControl_ItemControlModel;

        public NationTournamentScreen_FixturesControl_ItemControl() => InitializeComponent();
    }
}
