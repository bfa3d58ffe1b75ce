/*
 * Drives the panel where the tactical style of one formation is picked, by building one choice
 * item per style for the formation at FormationIndex. The parameterless constructor yields a
 * collapsed panel with no items; the other makes the panel visible, stores the owning screen model
 * and formation index, then builds the items. Each item reads the currently stored style itself
 * and calls back into the screen model when chosen, so this class only passes the shared context
 * down.
 */
using System.Windows;
using ELBELIA.RT.Database.Common;
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.UI
{
	public class TacticsScreen_SetFormationTacticsControlModel : BaseModel
	{
		#region Variable declarations

		#region _tacticsScreenModel variable

		/// <summary>
		/// The owning screen model, handed to every item so that a choice can switch the screen
		/// back and rebuild it.
		/// </summary>
		private TacticsScreenModel _tacticsScreenModel;

		#endregion _tacticsScreenModel variable
		#region _formationIndex variable

		private int _formationIndex;

		#endregion _formationIndex variable
		#region _itemControlModelArray variable

		private TacticsScreen_SetFormationTacticsControl_ItemControlModel[] _itemControlModelArray;

		#endregion _itemControlModelArray variable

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
		#region ItemControlModelArray property

		public TacticsScreen_SetFormationTacticsControl_ItemControlModel[] ItemControlModelArray
		{
			get => _itemControlModelArray;
			set => SetField(ref _itemControlModelArray, value, nameof(ItemControlModelArray));
		}

		#endregion ItemControlModelArray property

		#endregion Property definitions

		#region Constructors

		public TacticsScreen_SetFormationTacticsControlModel()
		{
			// InitializeModel is not called here, so ItemControlModelArray stays null while the
			// panel is hidden.
			Visibility = Visibility.Collapsed;
		}

		public TacticsScreen_SetFormationTacticsControlModel(TacticsScreenModel tacticsScreenModel, int formationIndex)
		{
			Visibility = Visibility.Visible;

			TacticsScreenModel = tacticsScreenModel;
			FormationIndex = formationIndex;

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

			// Five items in fixed order from Defensive to Overflow; each gets the same screen
			// model and formation index and differs only in the style it offers, so this list
			// order is the on-screen order.
			ItemControlModelArray = new TacticsScreen_SetFormationTacticsControl_ItemControlModel[]
			{
				new TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel, FormationIndex,
					EGameFormationTactics.Defensive),
				new TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel, FormationIndex,
					EGameFormationTactics.Counter),
				new TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel, FormationIndex,
					EGameFormationTactics.Normal),
				new TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel, FormationIndex,
					EGameFormationTactics.Offensive),
				new TacticsScreen_SetFormationTacticsControl_ItemControlModel(TacticsScreenModel, FormationIndex,
					EGameFormationTactics.Overflow)
			};

			UnlockInitialization();
		}
		#endregion InitializeModel method
		#endregion Methods
	}
}
