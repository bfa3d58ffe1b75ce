/*
 * Loads one item's XAML; Model casts DataContext with as, so a wrong or missing context gives
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_TransferHistoryTableControl_ItemControl : UserControl
    {
        public PlayerScreen_TransferHistoryTableControl_ItemControlModel Model => DataContext as PlayerScreen_TransferHistoryTableControl_ItemControlModel;

        public PlayerScreen_TransferHistoryTableControl_ItemControl() => InitializeComponent();
    }
}
