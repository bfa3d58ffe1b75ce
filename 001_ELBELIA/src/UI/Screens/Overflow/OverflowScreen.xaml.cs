/*
 * Builds its markup and calls CancelFlow on the OverflowScreenModel in DataContext when the left
 * mouse button is pressed.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class OverflowScreen : UserControl
    {
        public OverflowScreenModel Model
        {
            get
            {
                return DataContext as OverflowScreenModel;
            }
        }

        public OverflowScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised on press rather than release, and a DataContext that is not an
        /// OverflowScreenModel makes Model null and the call throw.
        /// </summary>
        private void OverflowScreen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CancelFlow();
        }
    }
}
