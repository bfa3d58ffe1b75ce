/*
 * Forwards left mouse presses on the control's elements to the view model held in DataContext,
 * which carries all the behaviour.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_BasicFormationControl : UserControl
    {
        /// <summary>
        /// The cast yields null unless DataContext is this model type, and the handlers rely on
        /// that being set.
        /// </summary>
        public TacticsScreen_BasicFormationControlModel Model => DataContext as TacticsScreen_BasicFormationControlModel;

        public TacticsScreen_BasicFormationControl() => InitializeComponent();

        private void SetFormationTacticsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SetFormationTacticsButtonClickAction();
        private void SetFormationTimeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SetFormationTimeButtonClickAction();
    }
}
