/*
 * Loads its XAML; Model is DataContext as its model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TransfersScreen : UserControl
    {
        public TransfersScreenModel Model => DataContext as TransfersScreenModel;

        public TransfersScreen() => InitializeComponent();
    }
}
