/*
 * Loads the XAML layout for one table item; Model is the DataContext cast to its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_TableControl_ItemControl : UserControl
    {
        public NationTournamentScreen_TableControl_ItemControlModel Model => DataContext as NationTournamentScreen_TableControl_ItemControlModel;

        public NationTournamentScreen_TableControl_ItemControl() => InitializeComponent();
    }
}
