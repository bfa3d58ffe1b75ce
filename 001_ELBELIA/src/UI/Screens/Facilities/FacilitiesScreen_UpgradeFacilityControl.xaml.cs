/*
 * Builds the control from its markup and hands a left mouse press on the back element to the
 * FacilitiesScreen_UpgradeFacilityControlModel found in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    /// <summary>
    /// Interaction logic for FacilitiesScreen_UpgradeFacilityControl.xaml
    /// </summary>
    public partial class FacilitiesScreen_UpgradeFacilityControl : UserControl
    {
        public FacilitiesScreen_UpgradeFacilityControlModel Model
        {
            get
            {
                return DataContext as FacilitiesScreen_UpgradeFacilityControlModel;
            }
        }

        public FacilitiesScreen_UpgradeFacilityControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on press rather than release, and DataContext must already hold the model, or Model
        /// is null and the call throws.
        /// </summary>
        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BackButtonClickAction();
        }
    }
}
