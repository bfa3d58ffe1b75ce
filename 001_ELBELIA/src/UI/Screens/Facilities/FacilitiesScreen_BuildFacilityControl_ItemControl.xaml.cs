/*
 * Loads the XAML layout for one buildable item and hands a left-button press on its build button
 * to the bound model's BuildButtonClickAction. Model is null for other DataContexts.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_BuildFacilityControl_ItemControl : UserControl
    {
        public FacilitiesScreen_BuildFacilityControl_ItemControlModel Model => DataContext as FacilitiesScreen_BuildFacilityControl_ItemControlModel;

        public FacilitiesScreen_BuildFacilityControl_ItemControl() => InitializeComponent();

        private void BuildButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.BuildButtonClickAction();
    }
}
