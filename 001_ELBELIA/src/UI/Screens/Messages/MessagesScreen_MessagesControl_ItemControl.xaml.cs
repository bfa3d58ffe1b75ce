/*
 * Loads the XAML layout for one message item. A left-button press on its link button calls the
 * bound model's LinkButtonClickAction with no arguments.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MessagesScreen_MessagesControl_ItemControl : UserControl
    {
        public MessagesScreen_MessagesControl_ItemControlModel Model => DataContext as MessagesScreen_MessagesControl_ItemControlModel;

        public MessagesScreen_MessagesControl_ItemControl() => InitializeComponent();

        private void LinkButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.LinkButtonClickAction();
    }
}
