/*
 * Loads the stadium control from XAML and exposes its DataContext as a
 * FacilitiesScreen_StadiumControlModel, or null when DataContext is unset or another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_StadiumControl : UserControl
    {
        public FacilitiesScreen_StadiumControlModel Model { get { return DataContext as FacilitiesScreen_StadiumControlModel; } }

        public FacilitiesScreen_StadiumControl()
        {
            InitializeComponent();
        }
    }
}
