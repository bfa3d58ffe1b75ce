/*
 * A stadium item control whose three left mouse handlers pass build, upgrade and remove presses
 * straight to the model in DataContext, leaving every decision to that model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class FacilitiesScreen_StadiumControl_ItemControl : UserControl
    {
        public FacilitiesScreen_StadiumControl_ItemControlModel Model { get { return DataContext as FacilitiesScreen_StadiumControl_ItemControlModel; } }

        public FacilitiesScreen_StadiumControl_ItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler here uses Model without a null check, so DataContext must already be a
        /// FacilitiesScreen_StadiumControl_ItemControlModel when a button is pressed.
        /// </summary>
        void BuildButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.BuildButtonClickAction();
        }

        void UpgradeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.UpgradeButtonClickAction();
        }

        void RemoveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.RemoveButtonClickControl();
        }
    }
}
