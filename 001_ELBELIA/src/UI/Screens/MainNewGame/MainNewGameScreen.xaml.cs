/*
 * Builds its markup and relays each of four left mouse presses to the matching action on the
 * MainNewGameScreenModel in DataContext, leaving all logic to the model.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainNewGameScreen : UserControl
    {
        public MainNewGameScreenModel Model
        {
            get
            {
                // Read anew on every press, so the handlers always act on the current DataContext,
                // and any other type gives null so the call throws.
                return DataContext as MainNewGameScreenModel;
            }
        }

        public MainNewGameScreen()
        {
            InitializeComponent();
        }

        private void CustomClubButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CustomClubButtonClickAction();
        }

        private void RandomClubButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.RandomClubButtonClickAction();
        }

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BackButtonClickAction();
        }

        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CompanyLinkClickAction();
        }
    }
}
