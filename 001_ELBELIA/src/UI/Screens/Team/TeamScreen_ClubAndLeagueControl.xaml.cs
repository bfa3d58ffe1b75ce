/*
 * Loads its XAML and forwards left presses on the league and club links to the model held in
 * DataContext.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class TeamScreen_ClubAndLeagueControl : UserControl
    {
        public TeamScreen_ClubAndLeagueControlModel Model => DataContext as TeamScreen_ClubAndLeagueControlModel;

        public TeamScreen_ClubAndLeagueControl() => InitializeComponent();

        /// <summary>
        /// Both handlers run on press, not release; Model is null unless DataContext holds the
        /// model.
        /// </summary>
        private void LeagueLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.LeagueLinkClickAction();

        private void ClubLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.ClubLinkClickAction();
    }
}
