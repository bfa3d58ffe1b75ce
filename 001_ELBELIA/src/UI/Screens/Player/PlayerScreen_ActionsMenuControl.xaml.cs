/*
 * Forwards left-button presses on the player actions menu to a view model read from the
 * DataContext. Each handler ignores its arguments and calls only the matching model action, so
 * what an action does and whether it is allowed rest with the model; the control keeps no state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    /// <summary>
    /// Interaction logic for PlayerScreen_ActionsMenuControl.xaml
    /// </summary>
    public partial class PlayerScreen_ActionsMenuControl : UserControl
    {
        /// <summary>
        /// Cast afresh on every read, so a handler uses whichever model is the DataContext at press
        /// time; an unset or differently typed DataContext gives null here.
        /// </summary>
        public PlayerScreen_ActionsMenuControlModel Model => DataContext as PlayerScreen_ActionsMenuControlModel;
    
        public PlayerScreen_ActionsMenuControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts when the left button goes down, not on release, and leaves e.Handled unset so the
        /// event keeps routing.
        /// </summary>
        private void ExtendOrSignContractButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.ExtendOrSignContractButtonClickAction();
        }

        private void SendToFarmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.SendToFarmButtonClickAction();
        }

        private void RecallFromFarmButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.RecallFromFarmButtonClickAction();
        }

        private void BuyPlayerButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BuyPlayerButtonClickAction();
        }

        private void SellPlayerButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.SellPlayerButtonClickAction();
        }

        private void LoanInPlayerButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.LoanInPlayerButtonClickAction();
        }

        private void LoanOutPlayerButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.LoanOutPlayerButtonClickAction();
        }

        private void RecallFromLoanButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.RecallFromLoanButtonClickAction();
        }

        private void TerminateContractButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.TerminateContractButtonClickAction();
        }
    }
}
