/*
 * Relays left mouse presses on the empty slot and the player name link to the item's DataContext
 * view model, which decides what each press does.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_FormationControl_ItemControl : UserControl
    {
        /// <summary>
        /// Null when DataContext holds another type.
        /// </summary>
        public TacticsScreen_FormationControl_ItemControlModel Model => DataContext as TacticsScreen_FormationControl_ItemControlModel;

        public TacticsScreen_FormationControl_ItemControl() => InitializeComponent();

        private void EmptyControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.EmptyControlClickAction();

        private void PlayerSurnameAndNameLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PlayerSurnameAndNameLinkClickAction();
    }
}
