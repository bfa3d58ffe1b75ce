/*
 * Loads the XAML layout and forwards left-button presses on three player links to the bound model.
 * Each link calls its own action, and none of them passes arguments. Model is null when the
 * DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_BasicInfoControl : UserControl
    {
        public PlayerScreen_BasicInfoControlModel Model => DataContext as PlayerScreen_BasicInfoControlModel;

        public PlayerScreen_BasicInfoControl() => InitializeComponent();

        private void PlayerLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerLinkClickAction();

        private void PlayerWikiLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerWikiLinkClickAction();

        private void PlayerEliteProspectsLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerEliteProspectsLinkClickAction();
    }
}
