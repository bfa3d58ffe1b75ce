/*
 * Models one selectable time-on-ice level for one formation: up to five squares showing the level,
 * a square colour, and a button that marks the level stored for that formation. The constructor
 * records the screen model, formation index and level, then InitializeModel compares the level
 * with the user's club tactics. SetButtonClickAction stores the level and returns the owning
 * screen to its basic formations view by rebuilding it.
 */
using System.Windows;
using System.Windows.Media;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class TacticsScreen_SetFormationTimeControl_ItemControlModel : BaseModel
	{
		#region Variable declarations

		#region _tacticsScreenModel variable

		private TacticsScreenModel _tacticsScreenModel;

		#endregion _tacticsScreenModel variable
		#region _formationIndex variable

		private int _formationIndex;

		#endregion _formationIndex variable
		#region _formationTime variable

		/// <summary>
		/// The level offered by this item; its integer value sets the number of visible squares,
		/// the square colour and the button text key.
		/// </summary>
		private EGameFormationTime _formationTime;

		#endregion _formationTime variable
		#region _squareVisibilityArray variable

		private Visibility[] _squareVisibilityArray;

		#endregion _squareVisibilityArray variable
		#region _squaresBackgroundBrush variable

		private SolidColorBrush _squaresBackgroundBrush;

		#endregion _squaresBackgroundBrush variable
		#region _setButtonModel variable

		private ButtonModel _setButtonModel;

		#endregion _setButtonModel variable

		#endregion Variable declarations

		#region Property definitions

		#region TacticsScreenModel property

		public TacticsScreenModel TacticsScreenModel
		{
			get => _tacticsScreenModel;
			set => SetField(ref _tacticsScreenModel, value, nameof(TacticsScreenModel));
		}

		#endregion TacticsScreenModel property
		#region FormationIndex property

		public int FormationIndex
		{
			get => _formationIndex;
			set => SetField(ref _formationIndex, value, nameof(FormationIndex));
		}

		#endregion FormationIndex property
		#region FormationTime property

		public EGameFormationTime FormationTime
		{
			get => _formationTime;
			set => SetField(ref _formationTime, value, nameof(FormationTime));
		}

		#endregion FormationTime property
		#region SquareVisibilityArray property

		public Visibility[] SquareVisibilityArray
		{
			get => _squareVisibilityArray;
			set => SetField(ref _squareVisibilityArray, value, nameof(SquareVisibilityArray));
		}

		#endregion SquareVisibilityArray property
		#region SquaresBackgroundBrush property

		public SolidColorBrush SquaresBackgroundBrush
		{
			get => _squaresBackgroundBrush;
			set => SetField(ref _squaresBackgroundBrush, value, nameof(SquaresBackgroundBrush));
		}

		#endregion SquaresBackgroundBrush property
		#region SetButtonModel property

		public ButtonModel SetButtonModel
		{
			get => _setButtonModel;
			set => SetField(ref _setButtonModel, value, nameof(SetButtonModel));
		}

		#endregion SetButtonModel property

		#endregion Property definitions

		#region Constructors

		public TacticsScreen_SetFormationTimeControl_ItemControlModel(TacticsScreenModel tacticsScreenModel,
			int formationIndex, EGameFormationTime formationTime)
		{
			TacticsScreenModel = tacticsScreenModel;
			FormationIndex = formationIndex;
			FormationTime = formationTime;

			InitializeModel();
		}

		#endregion Constructors

		#region Methods
		#region InitializeModel method
		public void InitializeModel()
		{
			// Returns early while initialization is locked, so a re-entrant call leaves the
			// current squares and button unchanged.
			if (IsInitializationLocked)
				return;
			LockInitialization();

			Language.UpdateValue(GameLanguageService.Get("time_on_ice"));

			// The stored level for this formation, read once; the button highlight only follows
			// later changes when InitializeModel runs again.
			var time = GameDatabaseService.User.Club.Tactics.GetTimeForIndex(FormationIndex);

			// Each square i receives ToVisibility(value >= i): a level with value 1 yields true
			// for squares 0 and 1 and false for squares 2 to 4.
			SquareVisibilityArray = new[]
			{
				((int) FormationTime >= 0).ToVisibility(),
				((int) FormationTime >= 1).ToVisibility(),
				((int) FormationTime >= 2).ToVisibility(),
				((int) FormationTime >= 3).ToVisibility(),
				((int) FormationTime >= 4).ToVisibility()
			};
			SquaresBackgroundBrush = Extensions.ToSquareBackgroundBrush((int) FormationTime);

			// When this level matches the stored one, the primary brush is used for both dark and
			// light, so the current choice keeps its colour on hover; other levels switch between
			// the secondary brush and its hover brush. The text key time_on_ice-N uses the level's
			// integer value.
			SetButtonModel = new ButtonModel()
			{
				Text = GameLanguageService.Get($"time_on_ice-{(int) FormationTime}"),
				DarkBrush = FormationTime == time
					? ColorTheme.GetBrush("brush-standart_button-primary_action-background")
					: ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
				LightBrush = FormationTime == time
					? ColorTheme.GetBrush("brush-standart_button-primary_action-background")
					: ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
			};

			UnlockInitialization();
		}

		public void SetButtonClickAction()
		{
			// The level is written before the owner is rebuilt, so the rebuild can read the new
			// level; the mode change then makes the owner show the basic formations view.
			GameDatabaseService.User.Club.Tactics.SetTimeForIndex(FormationIndex, FormationTime);
			TacticsScreenModel.ScreenMode = ETacticsScreenMode.BasicFormationsInfo;
			TacticsScreenModel.InitializeModel();
		}
		#endregion InitializeModel method
		#endregion Methods
	}
}
