/*
 * Backs the two-button menu of the tactics screen, which switches the parent screen between basic
 * and special formations info. The constructor stores the parent model and the mode, then builds
 * the buttons, whose brushes depend on that mode, so the mode has to be set before they are built.
 * A click writes the new mode to the parent and reinitializes the parent, while this model's own
 * ScreenMode and button brushes stay as they were built.
 */
using ELBELIA.Common;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
    public class TacticsScreen_MenuControlModel : BaseModel
    {
        #region Properties

        #region Custom Properties
        private TacticsScreenModel _tacticsScreenModel;
        public TacticsScreenModel TacticsScreenModel { get => _tacticsScreenModel; set => SetField(ref _tacticsScreenModel, value); }

        private ETacticsScreenMode _screenMode;
        public ETacticsScreenMode ScreenMode { get => _screenMode; set => SetField(ref _screenMode, value); }

        private ButtonModel _basicFormationsButtonModel;
        public ButtonModel BasicFormationsButtonModel { get => _basicFormationsButtonModel; set => SetField(ref _basicFormationsButtonModel, value); }

        private ButtonModel _specialFormationsButtonModel;
        public ButtonModel SpecialFormationsButtonModel { get => _specialFormationsButtonModel; set => SetField(ref _specialFormationsButtonModel, value); }
        #endregion

        #endregion

        #region Constructors
        public TacticsScreen_MenuControlModel(TacticsScreenModel tacticsScreenModel, ETacticsScreenMode screenMode)
        {
            TacticsScreenModel = tacticsScreenModel;
            ScreenMode = screenMode;
            InitializeModel();
        }
        #endregion

        #region Model Methods
        public void InitializeModel()
        {
            // Returns at once while initialization is locked, so a nested call made during the
            // work below does nothing.
            if(IsInitializationLocked) return;
            LockInitialization();

            Language = new LanguageModel<string>($"{GameLanguageService.Get($"formations")}");
            // In SpecialFormationsInfo mode this button gets the secondary-action brushes and the
            // special button gets the primary ones; in any other mode the roles are reversed, so
            // exactly one of the two buttons shows as primary.
            BasicFormationsButtonModel = new() { Text = GameLanguageService.Get($"basic_formations"), DarkBrush = ScreenMode == ETacticsScreenMode.SpecialFormationsInfo ? ColorTheme.GetBrush("brush-standart_button-secondary_action-background") : ColorTheme.GetBrush("brush-standart_button-primary_action-background"), LightBrush = ScreenMode == ETacticsScreenMode.SpecialFormationsInfo ? ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover") : ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") };
            SpecialFormationsButtonModel = new() { Text = GameLanguageService.Get($"special_formations"), DarkBrush = ScreenMode == ETacticsScreenMode.SpecialFormationsInfo ? ColorTheme.GetBrush("brush-standart_button-primary_action-background") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background"), LightBrush = ScreenMode == ETacticsScreenMode.SpecialFormationsInfo ? ColorTheme.GetBrush("brush-standart_button-primary_action-background-hover") : ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover") };

            UnlockInitialization();
        }

        public void BasicFormationsButtonClickAction()
        {
            TacticsScreenModel.ScreenMode = ETacticsScreenMode.BasicFormationsInfo;
            // The parent is reinitialized only after its mode changes, so it rebuilds using the
            // newly chosen mode.
            TacticsScreenModel.InitializeModel();
        }

        public void SpecialFormationsButtonClickAction()
        {
            TacticsScreenModel.ScreenMode = ETacticsScreenMode.SpecialFormationsInfo;
            TacticsScreenModel.InitializeModel();
        }
        #endregion
    }
}
