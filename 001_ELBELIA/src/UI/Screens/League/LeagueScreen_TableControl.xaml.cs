/*
 * Loads the XAML layout; Model is the DataContext as the table control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_TableControl : UserControl
    {
        public LeagueScreen_TableControlModel Model => DataContext as LeagueScreen_TableControlModel;

        public LeagueScreen_TableControl() => InitializeComponent();
    }
}
