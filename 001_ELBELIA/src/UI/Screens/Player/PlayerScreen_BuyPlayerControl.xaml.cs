/*
 * Loads the XAML layout and forwards left-button presses on three buttons, negotiate with the
 * club, negotiate with the player and confirm, to the bound model's matching actions. Model is
 * null when the DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_BuyPlayerControl : UserControl
    {
        public PlayerScreen_BuyPlayerControlModel Model => DataContext as PlayerScreen_BuyPlayerControlModel;

        public PlayerScreen_BuyPlayerControl() => InitializeComponent();

        private void NegotiateClubButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiateClubButtonClickAction();

        private void NegotiatePlayerButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiatePlayerButtonClickAction();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
