/*
 * Code-behind for a stadium capacity panel that takes its view model from DataContext and hands
 * upgrade-button left presses to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ELBELIA.UI {
	/// <summary>
	/// Interaction logic for FacilitiesScreen_StadiumCapacityControl.xaml
	/// </summary>
	public partial class FacilitiesScreen_StadiumCapacityControl : UserControl {
		/// <summary>
		/// Evaluated on each access, so it is null while DataContext is unset or holds another
		/// type.
		/// </summary>
		public FacilitiesScreen_StadiumCapacityControlModel Model => DataContext as FacilitiesScreen_StadiumCapacityControlModel;

		public FacilitiesScreen_StadiumCapacityControl() {
			InitializeComponent();
		}


		private void UpgradeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			Model.UpgradeButtonClickAction();
		}
	}
}
