/*
 * Loads one item's XAML and forwards presses on the player link and the draft button to the model
 * held in DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_PlayersControl_ItemControl : UserControl
    {
        public TeamScreen_PlayersControl_ItemControlModel Model => DataContext as TeamScreen_PlayersControl_ItemControlModel;

        public TeamScreen_PlayersControl_ItemControl() => InitializeComponent();

        private void PlayerLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerLinkClickAction();

        /// <summary>
        /// A left press calls PlayerLinkClickAction with its default argument; this right press
        /// passes false to the same action.
        /// </summary>
        private void PlayerLink_MouseRightButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerLinkClickAction(false);

        private void DraftButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.DraftButtonClickAction();
    }
}
