/*
 * Loads the XAML layout for one statistics item; Model is the DataContext as its item model, or
 * null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MessagesScreen_StatisticsControl_ItemControl : UserControl
    {
        public MessagesScreen_StatisticsControl_ItemControlModel Model => DataContext as MessagesScreen_StatisticsControl_ItemControlModel;

        public MessagesScreen_StatisticsControl_ItemControl() => InitializeComponent();
    }
}
