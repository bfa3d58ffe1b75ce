/*
 * Loads the XAML layout and hands a left-button press on the confirm button to the bound model's
 * ConfirmButtonClickAction. Model is null for other DataContexts.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_RecallFromLoanControl : UserControl
    {
        public PlayerScreen_RecallFromLoanControlModel Model => DataContext as PlayerScreen_RecallFromLoanControlModel;

        public PlayerScreen_RecallFromLoanControl() => InitializeComponent();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
