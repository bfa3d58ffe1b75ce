/*
 * Builds its markup and relays a left mouse press on the link element to CompanyLinkClickAction of
 * the MainLoadingScreenModel in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainLoadingScreen : UserControl
    {
        public MainLoadingScreenModel Model
        {
            get
            {
                // Null unless DataContext is a MainLoadingScreenModel.
                return DataContext as MainLoadingScreenModel;
            }
        }

        public MainLoadingScreen()
        {
            InitializeComponent();
        }

        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CompanyLinkClickAction();
        }
    }
}
