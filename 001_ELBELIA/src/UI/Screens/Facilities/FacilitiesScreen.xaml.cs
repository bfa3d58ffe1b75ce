/*
 * Builds the facilities screen from its XAML and exposes DataContext as a FacilitiesScreenModel,
 * or null when DataContext holds another type.
 */
using System.Windows;
using System.Windows.Controls;
using ELBELIA.UI;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen : UserControl
    {
        public FacilitiesScreenModel Model { get { return DataContext as FacilitiesScreenModel; } }

        public FacilitiesScreen()
        {
            InitializeComponent();
        }
    }
}
