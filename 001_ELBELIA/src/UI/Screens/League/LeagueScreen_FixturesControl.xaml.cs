/*
 * Loads the XAML layout and passes left-button presses on the prior and next buttons to the bound
 * model's matching actions. Model is null when the DataContext is another type.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class LeagueScreen_FixturesControl : UserControl
    {
        public LeagueScreen_FixturesControlModel Model => DataContext as LeagueScreen_FixturesControlModel;

        public LeagueScreen_FixturesControl() => InitializeComponent();

        private void PriorButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.PriorButtonClickAction();

        private void NextButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.NextButtonClickAction();
    }
}
