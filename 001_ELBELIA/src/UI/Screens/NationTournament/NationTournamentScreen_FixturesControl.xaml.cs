/*
 * Loads the XAML layout and forwards prior and next button presses to the bound model. The
 * null-conditional calls make a press do nothing when no
 * NationTournamentScreen_FixturesControlModel is bound.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class NationTournamentScreen_FixturesControl : UserControl
    {
        public NationTournamentScreen_FixturesControlModel Model => DataContext as NationTournamentScreen_FixturesControlModel;

        public NationTournamentScreen_FixturesControl() => InitializeComponent();

        private void PriorButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model?.PriorButtonClickAction();

        private void NextButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model?.NextButtonClickAction();
    }
}
