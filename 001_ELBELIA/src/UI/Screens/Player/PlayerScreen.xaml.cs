/*
 * Builds its markup and exposes its DataContext as a PlayerScreenModel, or null when DataContext
 * is absent or of another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen : UserControl
    {
        public PlayerScreenModel Model
        {
            get
            {
                return DataContext as PlayerScreenModel;
            }
        }

        public PlayerScreen()
        {
            InitializeComponent();
        }
    }
}
