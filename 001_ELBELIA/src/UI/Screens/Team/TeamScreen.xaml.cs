/*
 * Loads its XAML and sends a left press on the search button to the DataContext model's action,
 * which needs that model to be set.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen : UserControl
    {
        public TeamScreenModel Model => DataContext as TeamScreenModel;

        public TeamScreen() => InitializeComponent();

        private void SearchButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SearchButtonClickAction();
    }
}
