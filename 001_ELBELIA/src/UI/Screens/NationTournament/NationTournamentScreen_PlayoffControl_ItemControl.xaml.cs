/*
 * Loads the XAML layout for one playoff item; Model is the DataContext cast to its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_PlayoffControl_ItemControl : UserControl
    {
        public NationTournamentScreen_PlayoffControl_ItemControlModel Model => DataContext as NationTournamentScreen_PlayoffControl_ItemControlModel;

        public NationTournamentScreen_PlayoffControl_ItemControl() => InitializeComponent();
    }
}
