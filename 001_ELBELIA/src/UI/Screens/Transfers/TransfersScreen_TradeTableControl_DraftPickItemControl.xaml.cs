/*
 * Loads the XAML for one item; Model casts DataContext with as, giving null when DataContext is
 * unset or of another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TransfersScreen_TradeTableControl_DraftPickItemControl : UserControl
    {
        public TransfersScreen_TradeTableControl_DraftPickItemControlModel Model => DataContext as TransfersScreen_TradeTableControl_DraftPickItemControlModel;

        public TransfersScreen_TradeTableControl_DraftPickItemControl() => InitializeComponent();
    }
}
