/*
 * Builds its markup and gives typed access to its DataContext as a TacticsScreenModel, or null for
 * any other type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TacticsScreen : UserControl
    {
        public TacticsScreenModel Model
        {
            get
            {
                return DataContext as TacticsScreenModel;
            }
        }

        public TacticsScreen()
        {
            InitializeComponent();
        }
    }
}
