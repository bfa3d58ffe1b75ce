using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class Toolbar : UserControl
    {
        /// <summary>
        /// Null when DataContext is not a ToolbarModel.
        /// </summary>
        public ToolbarModel Model => DataContext as ToolbarModel;

        public Toolbar() => InitializeComponent();

        /// <summary>
        /// Each handler only forwards to the model. A click with any other DataContext throws,
        /// because Model is null.
        /// </summary>
        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BackButtonClickAction();
        private void SaveGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SaveGameButtonClickAction();
        private void LoadGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.LoadGameButtonClickAction();
        private void OptionsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.OptionsButtonClickAction();
        private void MenuButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.MenuButtonClickAction();
        private void ExitButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ExitButtonClickAction();
        private void BigButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BigButtonClickAction();
    }
}
