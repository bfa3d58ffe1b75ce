/*
 * Models one selectable tactical style for one formation: a row of up to five squares showing how
 * strong the style is, a square colour, and a button marking whether the style is the one
 * currently stored. The constructor records the owning screen model, formation index and style,
 * then InitializeModel compares the style against the user's club tactics for that formation. A
 * click calls SetButtonClickAction, which writes the style to the club tactics and rebuilds the
 * owning screen in its basic formations view.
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
	public class TacticsScreen_SetFormationTacticsControl_ItemControlModel : BaseModel
	{
		#region Variable declarations

		#region _tacticsScreenModel variable

		private TacticsScreenModel _tacticsScreenModel;

		#endregion _tacticsScreenModel variable
		#region _formationIndex variable

		private int _formationIndex;

		#endregion _formationIndex variable
		#region _formationTactics variable

		/// <summary>
		/// The style this item offers; its integer value drives the square count, the square colour
		/// and the language key of the button text.
		/// </summary>
		private EGameFormationTactics _formationTactics;

		#endregion _formationTactics variable
		#region _squareVisibilityArray variable

		private Visibility[] _squareVisibilityArray;

		#endregion _squareVisibilityArray variable
		#region _squaresBackgroundBrush variable

		private SolidColorBrush _squaresBackgroundBrush;

		#endregion _squaresBackgroundBrush variable
		#region _setButtonModel variable

		private ButtonModel _setButtonModel;

		#endregion _setButtonModel variable
		#region _backgroundColor variable

		private Color _backgroundColor;

		#endregion _backgroundColor variable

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
		#region FormationTactics property

		public EGameFormationTactics FormationTactics
		{
			get => _formationTactics;
			set => SetField(ref _formationTactics, value, nameof(FormationTactics));
		}

		#endregion FormationTactics property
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
		#region BackgroundColor property

		public Color BackgroundColor
		{
			get => _backgroundColor;
			set => SetField(ref _backgroundColor, value, nameof(BackgroundColor));
		}

		#endregion BackgroundColor property

		#endregion Property definitions

		#region Constructors

		public TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel tacticsScreenModel,
			int formationIndex, EGameFormationTactics formationTactics)
		{
			TacticsScreenModel = tacticsScreenModel;
			FormationIndex = formationIndex;
			FormationTactics = formationTactics;

			InitializeModel();
		}

		#endregion Constructors

		#region Methods
		#region InitializeModel method
		public void InitializeModel()
		{
			if (IsInitializationLocked)
				return;
			LockInitialization();

			Language.UpdateValue(GameLanguageService.Get("tactics"));

			// The style currently stored for this formation, read once here; the button colours
			// reflect it only as of this call.
			var tactics = GameDatabaseService.User.Club.Tactics.GetTacticsForIndex(FormationIndex);
			// Square i gets ToVisibility(value >= i), so a style whose value is 2 gives true for
			// squares 0 to 2 and false for squares 3 and 4; any value of 0 or more keeps the first
			// square.
			SquareVisibilityArray = new[]
			{
				((int) FormationTactics >= 0).ToVisibility(),
				((int) FormationTactics >= 1).ToVisibility(),
				((int) FormationTactics >= 2).ToVisibility(),
				((int) FormationTactics >= 3).ToVisibility(),
				((int) FormationTactics >= 4).ToVisibility()
			};
			SquaresBackgroundBrush = Extensions.ToSquareBackgroundBrush((int) FormationTactics);

			// The stored style gets the primary brush for both states, so it does not change on
			// hover; every other style gets the secondary brush plus a separate hover brush. The
			// text key is built from the style's integer value, so value 3 reads key tactics-3.
			SetButtonModel = new ButtonModel()
			{
				Text = GameLanguageService.Get($"tactics-{(int) FormationTactics}"),
				DarkBrush = FormationTactics == tactics
					? ColorTheme.GetBrush("brush-standart_button-primary_action-background")
					: ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
				LightBrush = FormationTactics == tactics
					? ColorTheme.GetBrush("brush-standart_button-primary_action-background")
					: ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover")
			};

			UnlockInitialization();
		}

		/// <summary>
		/// The choice is stored before the owner's InitializeModel runs, so anything the rebuild
		/// reads from the club tactics already sees the new style; the mode is set just before the
		/// rebuild so that it shows the basic formations view.
		/// </summary>
		public void SetButtonClickAction()
		{
			GameDatabaseService.User.Club.Tactics.SetTacticsForIndex(FormationIndex, FormationTactics);
			TacticsScreenModel.ScreenMode = ETacticsScreenMode.BasicFormationsInfo;
			TacticsScreenModel.InitializeModel();
		}
		#endregion InitializeModel method
		#endregion Methods
	}
}
