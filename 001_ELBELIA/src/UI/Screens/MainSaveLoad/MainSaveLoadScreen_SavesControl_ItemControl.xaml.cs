/*
 * Loads the XAML layout for one entry in the saves list. Left-button presses on its load, save and
 * delete buttons go straight to the bound model's matching actions, and the model decides what
 * each one does. Model is null when the DataContext is another type.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
    public partial class MainSaveLoadScreen_SavesControl_ItemControl : UserControl
    {
        public MainSaveLoadScreen_SavesControl_ItemControlModel Model => DataContext as MainSaveLoadScreen_SavesControl_ItemControlModel;

        public MainSaveLoadScreen_SavesControl_ItemControl() => InitializeComponent();

        private void LoadButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.LoadButtonClickAction();
        private void SaveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.SaveButtonClickAction();
        private void DeleteButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model.DeleteButtonClickAction();
    }
}
