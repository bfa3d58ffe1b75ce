/*
 * Formation tactics row code-behind: a left press on the set button calls the model's
 * SetButtonClickAction.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen_SetFormationTacticsControl_ItemControl : UserControl
    {
        public TacticsScreen_SetFormationTacticsControl_ItemControlModel Model => DataContext as TacticsScreen_SetFormationTacticsControl_ItemControlModel;

        public TacticsScreen_SetFormationTacticsControl_ItemControl() => InitializeComponent();

        /// <summary>
        /// Requires the DataContext to be the row model, because Model is used without a null
        /// check.
        /// </summary>
        private void SetButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SetButtonClickAction();
    }
}
