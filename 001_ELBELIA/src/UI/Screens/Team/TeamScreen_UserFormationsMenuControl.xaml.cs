/*
 * Loads its XAML and forwards left presses on AutoFormationsButton and ClearFormationsButton to
 * the model held in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_UserFormationsMenuControl : UserControl
    {
        public TeamScreen_UserFormationsMenuControlModel Model => DataContext as TeamScreen_UserFormationsMenuControlModel;

        public TeamScreen_UserFormationsMenuControl() => InitializeComponent();

        /// <summary>
        /// Runs on press, not release; DataContext must hold the model, or Model is null.
        /// </summary>
        private void AutoFormationsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.AutoFormationsButtonClickAction();

        private void ClearFormationsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClearFormationsButtonClickAction();
    }
}
