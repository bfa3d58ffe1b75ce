/*
 * Loads the XAML layout for one playout item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoutControl_ItemControl : UserControl
    {
        public LeagueScreen_PlayoutControl_ItemControlModel Model => DataContext as LeagueScreen_PlayoutControl_ItemControlModel;

        public LeagueScreen_PlayoutControl_ItemControl() => InitializeComponent();
    }
}
