/*
 * Holds the view model for the toolbar's exit confirmation: a localized question and No and Yes
 * buttons with theme brushes. No collapses the prompt and Yes shuts the application down.
 * Visibility comes from BaseModel and is set before the texts load.
 */
using ELBELIA.Common;
using System.Windows;
using ELBELIA.UI;

using ELBELIA.Services;

using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class ToolbarExitGameModel : BaseModel
    {
        private string _message;
        private ButtonModel _noButtonModel;
        private ButtonModel _yesButtonModel;

        public string Message { get => _message; set => SetField(ref _message, value); }
        public ButtonModel NoButtonModel { get => _noButtonModel; set => SetField(ref _noButtonModel, value); }
        public ButtonModel YesButtonModel { get => _yesButtonModel; set => SetField(ref _yesButtonModel, value); }

        public ToolbarExitGameModel(Visibility visibility)
        {
            // The caller chooses the starting visibility, so the prompt can be created hidden and
            // shown later.
            Visibility = visibility;
            InitializeModel();
        }

        public void InitializeModel()
        {
            Message = GameLanguageService.Get("exit_game-question");
            // No uses the secondary action colors and Yes the primary ones; the dark brush is the
            // normal state and the light brush the hover state.
            NoButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("no"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
            };
            YesButtonModel = new ButtonModel
            {
                Text = GameLanguageService.Get("yes"),
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover")
            };
        }

        public void NoButtonClickAction()
        {
            // Collapsing only hides the prompt; the model keeps its texts, so it can be shown
            // again without reinitializing.
            this.Visibility = Visibility.Collapsed;
        }

        public void YesGameButtonClickAction()
        {
            // Shutdown runs WPF's normal application shutdown, closing the windows and raising the
            // Exit event.
            Application.Current.Shutdown();
        }
    }
}
