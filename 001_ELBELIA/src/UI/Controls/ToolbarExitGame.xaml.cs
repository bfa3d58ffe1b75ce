using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class ToolbarExitGame : UserControl
    {
        public ToolbarExitGameModel Model => DataContext as ToolbarExitGameModel;

        public ToolbarExitGame() => InitializeComponent();

        /// <summary>
        /// Both handlers forward to the model, so DataContext must be a ToolbarExitGameModel.
        /// </summary>
        private void NoButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NoButtonClickAction();
        private void YesButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.YesGameButtonClickAction();
    }
}
