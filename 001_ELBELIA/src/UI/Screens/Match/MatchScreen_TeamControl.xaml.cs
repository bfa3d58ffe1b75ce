using System.Windows.Controls;

namespace ELBELIA.UI
{
	public partial class MatchScreen_TeamControl : UserControl
	{
		/// <summary>
		/// Returns null when DataContext is unset or holds any other type.
		/// </summary>
		public MatchScreen_TeamControlModel Model => DataContext as MatchScreen_TeamControlModel;

		public MatchScreen_TeamControl() => InitializeComponent();
	}
}
