/*
 * Loads the XAML layout; Model is the DataContext as the playout table control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoutTableControl : UserControl
    {
        public LeagueScreen_PlayoutTableControlModel Model => DataContext as LeagueScreen_PlayoutTableControlModel;

        public LeagueScreen_PlayoutTableControl() => InitializeComponent();
    }
}
