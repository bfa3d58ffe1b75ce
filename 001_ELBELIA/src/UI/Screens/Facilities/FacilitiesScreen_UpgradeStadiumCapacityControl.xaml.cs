/*
 * Loads the XAML layout and hands a left-button press on the back button to the bound model's
 * BackButtonClickAction. Model is null whenever the DataContext is of another type.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_UpgradeStadiumCapacityControl : UserControl
    {
        public FacilitiesScreen_UpgradeStadiumCapacityControlModel Model => DataContext as FacilitiesScreen_UpgradeStadiumCapacityControlModel;

        public FacilitiesScreen_UpgradeStadiumCapacityControl() => InitializeComponent();

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BackButtonClickAction();
    }
}
