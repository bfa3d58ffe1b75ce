/*
 * Builds the view model for a player's draft panel. The constructor stores the player and runs
 * InitializeModel once. That method fills the localized labels, then one of two blocks: for a
 * drafted player, the drafting club's colors, logo and name with the season, round and pick text;
 * for an undrafted PassiveDraft player, the formatted draft score. Three visibility properties,
 * derived from the same two conditions, tell the view which block to show and whether to show the
 * panel at all.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class PlayerScreen_DraftInfoControlModel : BaseModel
    {
        #region Model Parameters
        private GamePlayer _player;
        #endregion

        #region View Model Properties
        private SolidColorBrush _clubOutBorder;
        private SolidColorBrush _clubInBorder;
        private byte[] _clubImage;
        private string _clubName;
        private string _draftSeason;
        private string _draftRound;
        private string _draftPosition;
        private string _draftScore;
        #endregion
        #region Model Parameter Properties
        public GamePlayer Player { get => _player; set => SetField(ref _player, value); }
        #endregion
        #region Model View Properties
        public SolidColorBrush ClubOutBorder { get => _clubOutBorder; set => SetField(ref _clubOutBorder, value); }
        public SolidColorBrush ClubInBorder { get => _clubInBorder; set => SetField(ref _clubInBorder, value); }
        public byte[] ClubImage { get => _clubImage; set => SetField(ref _clubImage, value); }
        public string ClubName { get => _clubName; set => SetField(ref _clubName, value); }
        public string DraftSeason { get => _draftSeason; set => SetField(ref _draftSeason, value); }
        public string DraftRound { get => _draftRound; set => SetField(ref _draftRound, value); }
        public string DraftPosition { get => _draftPosition; set => SetField(ref _draftPosition, value); }
        public string DraftScore { get => _draftScore; set => SetField(ref _draftScore, value); }
        #endregion

        #region Constructor
        /// <summary>
        /// Player must not be null, because InitializeModel reads its DraftClub and Type straight
        /// away.
        /// </summary>
        public PlayerScreen_DraftInfoControlModel(GamePlayer player)
        {
            Player = player;
            InitializeModel();
        }
        #endregion
        #region Methods
        public void InitializeModel()
        {
            // Returns at once while IsInitializationLocked is set; the lock is taken here and
            // released only after every property below has been assigned.
            if (IsInitializationLocked)
                return;
            LockInitialization();

            Language = new
            {
                DraftText = GameLanguageService.Get("draft"),
                SeasonText = GameLanguageService.Get("season"),
                RoundText = GameLanguageService.Get("round"),
                DraftPositionText = GameLanguageService.Get("draft_position"),
                DraftScoreText = GameLanguageService.Get("draft_score")
            };

            if (Player.DraftClub != null)
            {
                ClubOutBorder = Player.DraftClub.ForegroundColorBrush;
                ClubInBorder = Player.DraftClub.BackgroundColorBrush;
                ClubImage = Player.DraftClub.Image;
                ClubName = Player.DraftClub.CurrentName;
                DraftSeason = Player.DraftSeasonYear.ToSeasonString();
                // The round number gets a trailing dot, so round 2 shows as "2.".
                DraftRound = $"{Player.DraftRound}.";
                DraftPosition = Player.ToDraftInfo();
            }
            else if (Player.Type == EGamePlayer.PassiveDraft)
            {
                // F2 keeps two decimals, so a score of 7.456 shows as "7.46". A drafted player
                // never gets a DraftScore, and a player who is neither drafted nor PassiveDraft
                // gets none of these texts.
                DraftScore = Player.DraftScore.ToString("F2");
            }

            // Drafted players show the club that drafted them; draft prospects their draft score
            MainControlsVisibility = (Player.DraftClub != null).ToVisibility();
            // Main and alternative visibility can never both be true, since one needs DraftClub
            // set and the other needs it null; when neither holds, the Visibility line below hides
            // the whole panel.
            AlternativeControlsVisibility = (Player.DraftClub == null && Player.Type == EGamePlayer.PassiveDraft).ToVisibility();
            Visibility = (Player.DraftClub != null || Player.Type == EGamePlayer.PassiveDraft).ToVisibility();

            UnlockInitialization();
        }
        #endregion
    }
}
