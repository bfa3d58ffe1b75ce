/*
 * Loads the XAML layout; Model is the DataContext as the draft info control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_DraftInfoControl : UserControl
    {
        public PlayerScreen_DraftInfoControlModel Model => DataContext as PlayerScreen_DraftInfoControlModel;

        public PlayerScreen_DraftInfoControl() => InitializeComponent();
    }
}
