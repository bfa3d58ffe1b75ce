/*
 * Loads the XAML layout; Model is the DataContext as the loan-out table control model, or null.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_LoanOutPlayerTableControl : UserControl
    {
        public PlayerScreen_LoanOutPlayerTableControlModel Model => DataContext as PlayerScreen_LoanOutPlayerTableControlModel;

        public PlayerScreen_LoanOutPlayerTableControl() => InitializeComponent();
    }
}
