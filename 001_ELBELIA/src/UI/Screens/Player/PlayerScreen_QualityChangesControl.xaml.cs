/*
 * Loads the XAML layout; Model is the DataContext as the quality changes control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_QualityChangesControl : UserControl
    {
        public PlayerScreen_QualityChangesControlModel Model => DataContext as PlayerScreen_QualityChangesControlModel;

        public PlayerScreen_QualityChangesControl() => InitializeComponent();
    }
}
