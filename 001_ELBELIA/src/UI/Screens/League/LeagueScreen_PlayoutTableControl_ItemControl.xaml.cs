/*
 * Loads the XAML layout for one playout table item; Model is the DataContext as its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_PlayoutTableControl_ItemControl : UserControl
    {
        public LeagueScreen_PlayoutTableControl_ItemControlModel Model => DataContext as LeagueScreen_PlayoutTableControl_ItemControlModel;

        public LeagueScreen_PlayoutTableControl_ItemControl() => InitializeComponent();
    }
}
