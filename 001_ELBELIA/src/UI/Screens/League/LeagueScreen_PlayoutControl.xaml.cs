/*
 * Loads the XAML layout; Model is the DataContext as the playout control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoutControl : UserControl
    {
        public LeagueScreen_PlayoutControlModel Model => DataContext as LeagueScreen_PlayoutControlModel;

        public LeagueScreen_PlayoutControl() => InitializeComponent();
    }
}
