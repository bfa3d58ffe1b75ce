/*
 * Loads the XAML layout for one playoff item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoffControl_ItemControl : UserControl
    {
        public LeagueScreen_PlayoffControl_ItemControlModel Model => DataContext as LeagueScreen_PlayoffControl_ItemControlModel;

        public LeagueScreen_PlayoffControl_ItemControl() => InitializeComponent();
    }
}
