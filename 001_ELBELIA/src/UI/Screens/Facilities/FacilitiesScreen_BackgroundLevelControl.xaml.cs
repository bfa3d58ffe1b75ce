/*
 * A facilities control that loads its XAML and passes each left mouse press reaching its upgrade
 * handler to the model's UpgradeButtonClickAction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_BackgroundLevelControl : UserControl
    {
        public FacilitiesScreen_BackgroundLevelControlModel Model { get { return DataContext as FacilitiesScreen_BackgroundLevelControlModel; } }

        public FacilitiesScreen_BackgroundLevelControl()
        {
            InitializeComponent();
        }

        void UpgradeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DataContext must hold a FacilitiesScreen_BackgroundLevelControlModel; otherwise
            // Model is null and this call throws NullReferenceException.
            Model.UpgradeButtonClickAction();
        }
    }
}
