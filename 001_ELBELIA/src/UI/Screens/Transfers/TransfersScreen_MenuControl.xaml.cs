/*
 * Loads its XAML and sends a left press on DoTransferButton to the model held in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TransfersScreen_MenuControl : UserControl
    {
        public TransfersScreen_MenuControlModel Model => DataContext as TransfersScreen_MenuControlModel;

        public TransfersScreen_MenuControl() => InitializeComponent();

        /// <summary>
        /// Needs the model to be set; Model is null otherwise.
        /// </summary>
        private void DoTransferButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.DoTransferButtonClickAction();
    }
}
