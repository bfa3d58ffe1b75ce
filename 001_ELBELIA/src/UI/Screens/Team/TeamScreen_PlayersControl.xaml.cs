/*
 * Loads its XAML and forwards left presses on PriorPageButton and NextPageButton to the model held
 * in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_PlayersControl : UserControl
    {
        public TeamScreen_PlayersControlModel Model => DataContext as TeamScreen_PlayersControlModel;

        public TeamScreen_PlayersControl() => InitializeComponent();

        /// <summary>
        /// Both handlers run on press, not release, and need the model set, or Model is null.
        /// </summary>
        private void PriorPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PriorPageButtonClickAction();

        private void NextPageButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NextPageButtonClickAction();
    }
}
