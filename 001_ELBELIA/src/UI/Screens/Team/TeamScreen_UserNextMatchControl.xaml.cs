/*
 * Loads its XAML and passes a left press on the club link to the DataContext model's action.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_UserNextMatchControl : UserControl
    {
        public TeamScreen_UserNextMatchControlModel Model => DataContext as TeamScreen_UserNextMatchControlModel;

        public TeamScreen_UserNextMatchControl() => InitializeComponent();

        /// <summary>
        /// Runs on press, not release, and needs the model to be set first.
        /// </summary>
        private void ClubLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubLinkClickAction();
    }
}
