/*
 * Formation time row code-behind: a left press on the set button calls the model's
 * SetButtonClickAction.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_SetFormationTimeControl_ItemControl : UserControl
    {
        public TacticsScreen_SetFormationTimeControl_ItemControlModel Model => DataContext as TacticsScreen_SetFormationTimeControl_ItemControlModel;

        public TacticsScreen_SetFormationTimeControl_ItemControl() => InitializeComponent();

        /// <summary>
        /// Requires the DataContext to be the row model, because Model is used without a check.
        /// </summary>
        private void SetButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SetButtonClickAction();
    }
}
