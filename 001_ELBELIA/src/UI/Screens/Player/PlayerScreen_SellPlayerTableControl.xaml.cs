/*
 * Loads its XAML; Model reads DataContext and is null when DataContext holds nothing or another
 * type.
 */
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class PlayerScreen_SellPlayerTableControl : UserControl
    {
        public PlayerScreen_SellPlayerTableControlModel Model => DataContext as PlayerScreen_SellPlayerTableControlModel;

        public PlayerScreen_SellPlayerTableControl() => InitializeComponent();
    }
}
