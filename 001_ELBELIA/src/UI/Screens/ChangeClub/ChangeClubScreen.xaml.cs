/*
 * Forwards a left mouse press on the stay-in-current-club button to the view model held in
 * DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class ChangeClubScreen : UserControl
    {
        /// <summary>
        /// Null when DataContext is unset or of another type, so the handler below would then
        /// throw.
        /// </summary>
        public ChangeClubScreenModel Model => DataContext as ChangeClubScreenModel;

        public ChangeClubScreen()
        {
            InitializeComponent();
        }
  
        private void StayInCurrentClubButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.StayInCurrentClubClickAction();
        }
    }
}
