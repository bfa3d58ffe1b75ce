/*
 * Loads its XAML and forwards left presses on the negotiate and confirm buttons to the model held
 * in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_SellPlayerTableControl_ItemControl : UserControl
    {
        public PlayerScreen_SellPlayerTableControl_ItemControlModel Model => DataContext as PlayerScreen_SellPlayerTableControl_ItemControlModel;

        public PlayerScreen_SellPlayerTableControl_ItemControl() => InitializeComponent();

        /// <summary>
        /// Each handler runs on press, not release, and needs DataContext to hold the model, or
        /// Model is null and the call throws.
        /// </summary>
        private void NegotiateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NegotiateButtonClickAction();

        private void ConfirmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ConfirmButtonClickAction();
    }
}
