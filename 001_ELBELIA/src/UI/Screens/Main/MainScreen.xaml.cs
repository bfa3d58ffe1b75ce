/*
 * Code-behind for a screen whose seven mouse handlers each pass a left press straight to one
 * method of the MainScreenModel in DataContext, so all behaviour lives in the model. Model is read
 * afresh on each press, so replacing DataContext redirects later clicks to the new model.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainScreen : UserControl
    {
        public MainScreenModel Model
        {
            get
            {
                // The as cast yields null for any other DataContext type, so every handler below
                // needs a MainScreenModel set before the first press.
                return DataContext as MainScreenModel;
            }
        }

        public MainScreen()
        {
            InitializeComponent();
        }

        private void NewGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.NewGameButtonClickAction();
        }

        private void LoadGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.LoadGameButtonClickAction();
        }

        private void OptionsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.OptionsButtonClickAction();
        }

        private void BackToGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BackToGameButtonClickAction();
        }

        private void ExitGameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.ExitGameButtonClickAction();
        }

        private void NewVersionLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.NewVersionLinkClickAction();
        }

        private void CompanyLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.CompanyLinkClickAction();
        }
    }
}
