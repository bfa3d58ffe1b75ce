/*
 * Loads its XAML and passes left presses on DraftOneButton and DraftMoreButton to the model held
 * in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_DraftMenuControl : UserControl
    {
        public TeamScreen_DraftMenuControlModel Model => DataContext as TeamScreen_DraftMenuControlModel;

        public TeamScreen_DraftMenuControl() => InitializeComponent();

        /// <summary>
        /// Both handlers run on press, not release, and need the model to be set as DataContext
        /// already, or Model is null.
        /// </summary>
        private void DraftOneButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.DraftOneButtonClickAction();

        private void DraftMoreButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.DraftMoreButtonClickAction();
    }
}
