/*
 * Loads the XAML layout for one fixtures item; Model is the DataContext as its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_FixturesControl_ItemControl : UserControl
    {
        public LeagueScreen_FixturesControl_ItemControlModel Model => DataContext as LeagueScreen_FixturesControl_ItemControlModel;

        public LeagueScreen_FixturesControl_ItemControl() => InitializeComponent();
    }
}
