/*
 * Loads the XAML layout and hands a left-button press on the back button to the bound model's
 * BackButtonClickAction. Model is null whenever the DataContext is of another type.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_UpgradeBackgroundLevelControl : UserControl
    {
        public FacilitiesScreen_UpgradeBackgroundLevelControlModel Model => DataContext as FacilitiesScreen_UpgradeBackgroundLevelControlModel;

        public FacilitiesScreen_UpgradeBackgroundLevelControl() => InitializeComponent();

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BackButtonClickAction();
    }
}
