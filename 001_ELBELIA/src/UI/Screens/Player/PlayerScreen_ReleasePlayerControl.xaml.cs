/*
 * Loads the XAML layout and hands a left-button press on the confirm button to the bound model's
 * ConfirmButtonClickAction. Model is null for other DataContexts.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_ReleasePlayerControl : UserControl
    {
        public PlayerScreen_ReleasePlayerControlModel Model => DataContext as PlayerScreen_ReleasePlayerControlModel;

        public PlayerScreen_ReleasePlayerControl() => InitializeComponent();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
