/*
 * Loads one item's XAML and forwards a left press on the player link to the model held in
 * DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TransfersScreen_TradeTableControl_PlayerItemControl : UserControl
    {
        public TransfersScreen_TradeTableControl_PlayerItemControlModel Model => DataContext as TransfersScreen_TradeTableControl_PlayerItemControlModel;

        public TransfersScreen_TradeTableControl_PlayerItemControl() => InitializeComponent();

        /// <summary>
        /// Runs on press, not release, and needs the model to be set first.
        /// </summary>
        private void PlayerLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerLinkClickAction();
    }
}
