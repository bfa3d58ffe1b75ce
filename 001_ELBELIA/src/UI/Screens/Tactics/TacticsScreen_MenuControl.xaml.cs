/*
 * Relays left mouse presses on the basic and special formation menu buttons to the menu view model
 * in DataContext; this code keeps no state of its own.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_MenuControl : UserControl
    {
        public TacticsScreen_MenuControlModel Model => DataContext as TacticsScreen_MenuControlModel;

        public TacticsScreen_MenuControl() => InitializeComponent();

        private void BasicFormationsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BasicFormationsButtonClickAction();
        private void SpecialFormationsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SpecialFormationsButtonClickAction();
    }
}
