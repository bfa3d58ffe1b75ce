/*
 * Loads the match progress message control from XAML and exposes DataContext as a
 * MatchProgressMessageModel, or null when DataContext is another type.
 */
using ELBELIA.Models.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ELBELIA.UI
{
    public partial class MatchProgressMessage : UserControl
    {
        public MatchProgressMessageModel Model { get { return DataContext as MatchProgressMessageModel; } }

        public MatchProgressMessage()
        {
            InitializeComponent();
        }
    }
}
