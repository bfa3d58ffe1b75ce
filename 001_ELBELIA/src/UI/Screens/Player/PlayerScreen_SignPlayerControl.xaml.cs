/*
 * Loads its XAML and routes left presses on the negotiate and confirm buttons to the DataContext
 * model's actions.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_SignPlayerControl : UserControl
    {
        public PlayerScreen_SignPlayerControlModel Model => DataContext as PlayerScreen_SignPlayerControlModel;

        public PlayerScreen_SignPlayerControl() => InitializeComponent();

        /// <summary>
        /// Runs on press, not release; DataContext must hold the model by then, or Model is null.
        /// </summary>
        private void NegotiateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiateButtonClickAction();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
