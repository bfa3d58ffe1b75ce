/*
 * Loads the XAML layout and passes left-button presses on the prior-page and next-page buttons to
 * the bound model's matching actions. Model is null when the DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MessagesScreen_MessagesControl : UserControl
    {
        public MessagesScreen_MessagesControlModel Model => DataContext as MessagesScreen_MessagesControlModel;

        public MessagesScreen_MessagesControl() => InitializeComponent();

        private void PriorPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PriorPageButtonClickAction();
        private void NextPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NextPageButtonClickAction();
    }
}
