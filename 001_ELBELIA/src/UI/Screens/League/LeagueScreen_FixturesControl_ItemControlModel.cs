/*
 * Builds one fixture row from a match: the home club on the left with a mirrored layout, the away
 * club on the right, the result text and a background brush, all set once in InitializeModel.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System;
using System.Windows.Media;
using static ELBELIA.RT.Extensions;

namespace ELBELIA.UI
{
    public class LeagueScreen_FixturesControl_ItemControlModel : BaseModel
    {
        public int Index { get => _index; set => SetField(ref _index, value); }

        public GameClubMatch Match { get => _match; set => SetField(ref _match, value); }
        
        public LeagueScreen_FixturesControl_ItemControlModel(int index, GameClubMatch match)
        {
            // Index is the row's position within the selected date and only affects the
            // background.
            Index = index;
            Match = match;

            InitializeModel();
        }
        
        #region - BaseModel -

        public LogoWithTextControlModel LeftClubControlModel { get => _leftClubControlModel; set => SetField(ref _leftClubControlModel, value); }

        public LogoWithTextControlModel RightClubControlModel { get => _rightClubControlModel; set => SetField(ref _rightClubControlModel, value); }
        
        public string Result { get => _result; set => SetField(ref _result, value); }

        public SolidColorBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }
        
        public override void InitializeModel()
        {
            if (IsInitializationLocked) { return; }
            LockInitialization();

            LeftClubControlModel = new(Match.HomeClub, "", shortText: false, mirrored: true);
            RightClubControlModel = new(Match.AwayClub, "", shortText: false, mirrored: false);
            // Computed only during initialization, so later changes to Match or its result do not
            // alter this text.
            Result = Match.Result.ToMatchResultString();

            // Rows that involve the user's club always get the user brush. Other rows alternate by
            // index: even positions such as 0 and 2 get the light brush, odd ones the dark brush.
            BackgroundBrush = Match.HomeClub.IsUserClub || Match.AwayClub.IsUserClub ? ColorTheme.GetBrush("brush-user-background") : Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
            
            UnlockInitialization();
        }
        #endregion

        #region - Private properties -

        private int _index;

        private GameClubMatch _match;
        
        private LogoWithTextControlModel _leftClubControlModel;

        private LogoWithTextControlModel _rightClubControlModel;
        
        private string _result;

        private SolidColorBrush _backgroundBrush;

        #endregion
    }
}
