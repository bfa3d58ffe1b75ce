/*
 * Loads its XAML and forwards left presses on MainRosterButton and ReserveRosterButton to the
 * model held in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_UserRosterMenuControl : UserControl
    {
        public TeamScreen_UserRosterMenuControlModel Model => DataContext as TeamScreen_UserRosterMenuControlModel;

        public TeamScreen_UserRosterMenuControl() => InitializeComponent();

        /// <summary>
        /// Both handlers run on press, not release, and need DataContext to hold the model first.
        /// </summary>
        private void MainRosterButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.MainRosterButtonClickAction();

        private void ReserveRosterButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ReserveRosterButtonClickAction();
    }
}
