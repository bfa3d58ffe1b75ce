/*
 * Code-behind for one club entry that forwards left mouse presses on its club link and its
 * accept-offer button to the item view model in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class ChangeClubScreen_ItemControl: UserControl
    {
        /// <summary>
        /// Null unless DataContext holds this model type.
        /// </summary>
        public ChangeClubScreen_ItemControlModel Model => DataContext as ChangeClubScreen_ItemControlModel;

        public ChangeClubScreen_ItemControl()
        {
            InitializeComponent();
        }

        private void ClubLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.ClubLinkClickAction();
        }

        private void AcceptOfferButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.AcceptOfferClickAction();
        }
    }
}
