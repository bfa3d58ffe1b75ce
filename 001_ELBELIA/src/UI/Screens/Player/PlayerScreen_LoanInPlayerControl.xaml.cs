/*
 * Loads the XAML layout and forwards left-button presses on the negotiate and confirm buttons to
 * the bound model's matching actions. Model is null when the DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_LoanInPlayerControl : UserControl
    {
        public PlayerScreen_LoanInPlayerControlModel Model => DataContext as PlayerScreen_LoanInPlayerControlModel;

        public PlayerScreen_LoanInPlayerControl() => InitializeComponent();

        private void NegotiateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiateButtonClickAction();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
