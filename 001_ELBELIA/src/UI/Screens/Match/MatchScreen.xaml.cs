/*
 * Builds its markup and exposes its DataContext as a MatchScreenModel, or null if DataContext
 * holds another type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MatchScreen : UserControl
    {
        public MatchScreenModel Model
        {
            get
            {
                return DataContext as MatchScreenModel;
            }
        }

        public MatchScreen()
        {
            InitializeComponent();
        }
    }
}
