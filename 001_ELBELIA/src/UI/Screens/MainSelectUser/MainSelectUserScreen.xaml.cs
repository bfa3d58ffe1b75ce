/*
 * Builds its markup and relays presses on the back, continue and link elements to the
 * MainSelectUserScreenModel in DataContext, and the control itself holds no state.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainSelectUserScreen : UserControl
    {
        public MainSelectUserScreenModel Model
        {
            get
            {
                return DataContext as MainSelectUserScreenModel;
            }
        }

        public MainSelectUserScreen()
        {
            InitializeComponent();
        }

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BackButtonClickAction();
        }

        /// <summary>
        /// Triggered on press, not release, and Model is re-read from DataContext each time, so
        /// DataContext must hold a MainSelectUserScreenModel by then.
        /// </summary>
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
