/*
 * Loads the XAML layout for one table item; Model is the DataContext as its item model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_TableControl_ItemControl : UserControl
    {
        public LeagueScreen_TableControl_ItemControlModel Model => DataContext as LeagueScreen_TableControl_ItemControlModel;

        public LeagueScreen_TableControl_ItemControl() => InitializeComponent();
    }
}
