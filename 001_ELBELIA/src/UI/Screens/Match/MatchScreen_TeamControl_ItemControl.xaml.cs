/*
 * Loads the XAML layout. On a left-button press on a player link, it passes the pressed element,
 * as sender, to the bound model's PlayerLinkClickAction.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MatchScreen_TeamControl_ItemControl : UserControl
    {
        public MatchScreen_TeamControl_ItemControlModel Model => DataContext as MatchScreen_TeamControl_ItemControlModel;

        public MatchScreen_TeamControl_ItemControl() => InitializeComponent();

        private void PlayerLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerLinkClickAction(sender);
    }
}
