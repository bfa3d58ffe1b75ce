/*
 * Loads the XAML layout and hands a left-button press on the back button to the bound model's
 * BackButtonClickAction. Model is null for any other DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_BuildFacilityControl : UserControl
    {
        public FacilitiesScreen_BuildFacilityControlModel Model => DataContext as FacilitiesScreen_BuildFacilityControlModel;

        public FacilitiesScreen_BuildFacilityControl() => InitializeComponent();

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BackButtonClickAction();
    }
}
