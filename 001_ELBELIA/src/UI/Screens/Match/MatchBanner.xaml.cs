/*
 * A match banner control that loads its XAML and passes left mouse presses from its roster and
 * tactics handlers to the matching actions on the MatchBannerModel in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ELBELIA.Models.Controls;

namespace ELBELIA.UI
{
    public partial class MatchBanner : UserControl
    {

        public MatchBannerModel Model { get { return DataContext as MatchBannerModel; } }

        public MatchBanner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both handlers use Model without a check, so if DataContext is any other type, they
        /// throw.
        /// </summary>
        void RosterButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.RosterButtonClickAction();
        }

        void TacticsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.TacticsButtonClickAction();
        }
    }
}
