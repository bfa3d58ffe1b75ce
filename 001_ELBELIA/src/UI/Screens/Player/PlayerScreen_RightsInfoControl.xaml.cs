/*
 * Loads its XAML and hands a left press on the club link to the model held in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_RightsInfoControl : UserControl
    {
        public PlayerScreen_RightsInfoControlModel Model => DataContext as PlayerScreen_RightsInfoControlModel;

        public PlayerScreen_RightsInfoControl() => InitializeComponent();

        /// <summary>
        /// Runs on press, not release, and needs DataContext to hold the model, or Model is null.
        /// </summary>
        private void ClubLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubLinkClickAction();
    }
}
