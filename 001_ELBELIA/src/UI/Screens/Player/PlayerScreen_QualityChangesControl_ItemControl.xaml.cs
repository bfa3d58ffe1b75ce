/*
 * Loads the XAML layout for one quality change item; Model is the DataContext as its item model,
 * or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_QualityChangesControl_ItemControl : UserControl
    {
        public PlayerScreen_QualityChangesControl_ItemControlModel Model => DataContext as PlayerScreen_QualityChangesControl_ItemControlModel;

        public PlayerScreen_QualityChangesControl_ItemControl() => InitializeComponent();
    }
}
