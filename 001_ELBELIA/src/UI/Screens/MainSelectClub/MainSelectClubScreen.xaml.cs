/*
 * Builds its markup and passes left mouse presses on the back, continue and link elements to the
 * MainSelectClubScreenModel in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainSelectClubScreen : UserControl
    {
        public MainSelectClubScreenModel Model
        {
            get
            {
                // Returns null when DataContext is not a MainSelectClubScreenModel, so one must be
                // set before any press reaches the handlers.
                return DataContext as MainSelectClubScreenModel;
            }
        }

        public MainSelectClubScreen()
        {
            InitializeComponent();
        }

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BackButtonClickAction();
        }

        private void ContinueButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.ContinueButtonClickAction();
        }

        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CompanyLinkClickAction();
        }
    }
}
