/*
 * Builds its markup and forwards presses on the save, close and link elements to the
 * MainOptionsScreenModel in DataContext, keeping no state here.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainOptionsScreen : UserControl
    {
        public MainOptionsScreenModel Model
        {
            get
            {
                return DataContext as MainOptionsScreenModel;
            }
        }

        public MainOptionsScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fires on mouse press, not release, so SaveButtonClickAction runs as soon as the button
        /// goes down.
        /// </summary>
        private void SaveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.SaveButtonClickAction();
        }

        private void CloseButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CloseButtonClickAction();
        }

        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CompanyLinkClickAction();
        }
    }
}
