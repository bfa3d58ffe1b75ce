using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class ButtonControl : UserControl
    {
        /// <summary>
        /// Null when DataContext is not a ButtonModel.
        /// </summary>
        public ButtonModel Model => DataContext as ButtonModel;

        public ButtonControl() => InitializeComponent();
    }
}
