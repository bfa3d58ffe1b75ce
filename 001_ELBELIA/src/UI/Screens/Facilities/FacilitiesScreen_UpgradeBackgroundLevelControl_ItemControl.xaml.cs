/*
 * Loads the XAML layout for one upgrade item and hands a left-button press on its upgrade button
 * to the bound model's UpgradeButtonClickAction. Model is null whenever the DataContext is of
 * another type.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControl : UserControl
    {
        public FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControlModel Model => DataContext as FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControlModel;

        public FacilitiesScreen_UpgradeBackgroundLevelControl_ItemControl() => InitializeComponent();

        private void UpgradeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.UpgradeButtonClickAction();
    }
}
