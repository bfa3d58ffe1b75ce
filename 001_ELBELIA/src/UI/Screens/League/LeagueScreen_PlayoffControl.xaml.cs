/*
 * Loads the XAML layout; Model is the DataContext as the playoff control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoffControl : UserControl
    {
        public LeagueScreen_PlayoffControlModel Model => DataContext as LeagueScreen_PlayoffControlModel;

        public LeagueScreen_PlayoffControl() => InitializeComponent();
    }
}
