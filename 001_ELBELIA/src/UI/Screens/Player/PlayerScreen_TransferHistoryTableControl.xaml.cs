/*
 * Loads its XAML and exposes DataContext as its typed model, which is null until a matching model
 * is set.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_TransferHistoryTableControl : UserControl
    {
        public PlayerScreen_TransferHistoryTableControlModel Model => DataContext as PlayerScreen_TransferHistoryTableControlModel;

        public PlayerScreen_TransferHistoryTableControl() => InitializeComponent();
    }
}
