/*
 * Loads the XAML layout for one facility item and hands a left-button press on its upgrade button
 * to the bound model's UpgradeButtonClickAction. Model is null when the DataContext is of another
 * type.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_UpgradeFacilityControl_ItemControl : UserControl
    {
        public FacilitiesScreen_UpgradeFacilityControl_ItemControlModel Model => DataContext as FacilitiesScreen_UpgradeFacilityControl_ItemControlModel;

        public FacilitiesScreen_UpgradeFacilityControl_ItemControl() => InitializeComponent();

        private void UpgradeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.UpgradeButtonClickAction();
    }
}
