/*
 * Loads the XAML layout and routes left-button presses on three elements, the save button, the
 * close button and the company link, to the bound model's matching actions. No other logic runs
 * here.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MainSaveLoadScreen : UserControl
    {
        public MainSaveLoadScreenModel Model => DataContext as MainSaveLoadScreenModel;

        public MainSaveLoadScreen() => InitializeComponent();

        private void SaveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SaveButtonClickAction();
        private void CloseButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.CloseButtonClickAction();
        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.CompanyLinkClickAction();
    }
}
