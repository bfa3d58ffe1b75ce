/*
 * Loads the XAML layout and passes left-button presses on the prior-page and next-page buttons to
 * the bound model's matching actions. Model is null when the DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MessagesScreen_StatisticsControl : UserControl
    {
        public MessagesScreen_StatisticsControlModel Model => DataContext as MessagesScreen_StatisticsControlModel;

        public MessagesScreen_StatisticsControl() => InitializeComponent();

        private void PriorPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PriorPageButtonClickAction();
        private void NextPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NextPageButtonClickAction();
    }
}
