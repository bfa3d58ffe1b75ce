/*
 * Loads its XAML; Model gives DataContext as its model type, or null otherwise.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_UserFormationsCheckControl : UserControl
    {
        public TeamScreen_UserFormationsCheckControlModel Model => DataContext as TeamScreen_UserFormationsCheckControlModel;

        public TeamScreen_UserFormationsCheckControl() => InitializeComponent();
    }
}
