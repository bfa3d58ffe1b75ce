/*
 * Loads the XAML layout; Model is the DataContext as MessagesScreenModel, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MessagesScreen : UserControl
    {
        public MessagesScreenModel Model => DataContext as MessagesScreenModel;

        public MessagesScreen() => InitializeComponent();
    }
}
