/*
 * Loads the XAML layout for one item in the loan-out table and forwards left-button presses on its
 * negotiate and confirm buttons to the bound model's matching actions. Model is null when the
 * DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_LoanOutPlayerTableControl_ItemControl : UserControl
    {
        public PlayerScreen_LoanOutPlayerTableControl_ItemControlModel Model => DataContext as PlayerScreen_LoanOutPlayerTableControl_ItemControlModel;

        public PlayerScreen_LoanOutPlayerTableControl_ItemControl() => InitializeComponent();

        private void NegotiateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiateButtonClickAction();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
