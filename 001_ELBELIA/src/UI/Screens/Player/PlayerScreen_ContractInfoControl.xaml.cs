/*
 * Loads the XAML layout and forwards left-button presses on three club links to the bound model.
 * The first link's action takes no arguments, while the two other links pass the pressed element
 * along as sender.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_ContractInfoControl : UserControl
    {
        public PlayerScreen_ContractInfoControlModel Model => DataContext as PlayerScreen_ContractInfoControlModel;

        public PlayerScreen_ContractInfoControl() => InitializeComponent();

        private void ClubLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubLinkClickAction();

        private void ClubWikiLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubWikiLinkClickAction(sender);

        private void ClubEliteProspectsLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubEliteProspectsLinkClickAction(sender);
    }
}
