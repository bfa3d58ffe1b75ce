/*
 * Loads the XAML layout; Model is the DataContext as the saves control model, or null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MainSaveLoadScreen_SavesControl : UserControl
    {
        public MainSaveLoadScreen_SavesControlModel Model => DataContext as MainSaveLoadScreen_SavesControlModel;

        public MainSaveLoadScreen_SavesControl() => InitializeComponent();
    }
}
