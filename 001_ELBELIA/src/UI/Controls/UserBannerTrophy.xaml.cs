using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class UserBannerTrophy : UserControl
    {
        public UserBannerTrophyModel Model => DataContext as UserBannerTrophyModel;

        public UserBannerTrophy() => InitializeComponent();
    }
}
