/*
 * Builds its markup and forwards a left mouse press on the continue element to the
 * ErrorScreenModel held in DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class ErrorScreen : UserControl
    {
        public ErrorScreenModel Model
        {
            get
            {
                // Yields null when DataContext is unset or is not an ErrorScreenModel.
                return DataContext as ErrorScreenModel;
            }
        }

        public ErrorScreen()
        {
            InitializeComponent();
        }

        private void ContinueButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.ContinueButtonClickAction();
        }
    }
}
