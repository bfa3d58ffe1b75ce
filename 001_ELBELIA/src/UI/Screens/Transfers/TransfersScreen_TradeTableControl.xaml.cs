/*
 * Loads the trade table's XAML; Model gives DataContext as its model, or null on a mismatch.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TransfersScreen_TradeTableControl : UserControl
    {
        public TransfersScreen_TradeTableControlModel Model => DataContext as TransfersScreen_TradeTableControlModel;

        public TransfersScreen_TradeTableControl() => InitializeComponent();
    }
}
