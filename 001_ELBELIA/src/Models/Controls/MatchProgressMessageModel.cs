/*
 * Holds the view model for one line of match commentary. InitializeModel picks the colors. An
 * event tied to a club uses that club's banner brushes, with a dark two-tone background and light
 * text. A neutral message uses theme brushes. A missing entry, or a neutral entry with empty text,
 * is fully transparent. When the entry asks for animation, the returned task completes only after
 * the flashing sequence ends. The brushes come from the screen model's BannerModel, so that banner
 * must already be initialized.
 */
using ELBELIA.UI;
using RT.Shared;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Media;

using ELBELIA.Common;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Match;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Entities;
using System;

namespace ELBELIA.Models.Controls
{
    public class MatchProgressMessageModel : BaseModel
    {
        private MatchScreenModel _matchScreenModel;
        private GameTeamMatchTextProgress _teamMatchTextProgress;
        private SolidColorBrush _foregroundBrush;
        private SolidColorBrush _backgroundBrush1;
        private SolidColorBrush _backgroundBrush2;
        private string _text;

        public MatchScreenModel MatchScreenModel { get => _matchScreenModel; set => SetField(ref _matchScreenModel, value); }
        public GameTeamMatchTextProgress TeamMatchTextProgress { get => _teamMatchTextProgress; set => SetField(ref _teamMatchTextProgress, value); }
        public SolidColorBrush ForegroundBrush { get => _foregroundBrush; set => SetField(ref _foregroundBrush, value); }
        public SolidColorBrush BackgroundBrush1 { get => _backgroundBrush1; set => SetField(ref _backgroundBrush1, value); }
        public SolidColorBrush BackgroundBrush2 { get => _backgroundBrush2; set => SetField(ref _backgroundBrush2, value); }
        public string Text { get => _text; set => SetField(ref _text, value); }

        /// <summary>
        /// A null entry gives a blank, transparent slot.
        /// </summary>
        public async Task InitializeModel(MatchScreenModel matchScreenModel, GameTeamMatchTextProgress teamMatchTextProgress = null)
        {
            this.MatchScreenModel = matchScreenModel;
            this.TeamMatchTextProgress = teamMatchTextProgress;
            if (teamMatchTextProgress != null)
            {
                if (teamMatchTextProgress.Club != null)
                {
                    var club = teamMatchTextProgress.Club;
                    var match = matchScreenModel.Match;
                    // Home or away is decided by club id, and any club that is not the home club
                    // uses the away brushes. Indexes 2 and 0 form the two background tones and
                    // index 1 colors the text.
                    BackgroundBrush1 = club.Id == match.HomeClub.Id
                        ? matchScreenModel.BannerModel.HomeClubDarkBrushes[2]
                        : matchScreenModel.BannerModel.AwayClubDarkBrushes[2];
                    BackgroundBrush2 = club.Id == match.HomeClub.Id
                        ? matchScreenModel.BannerModel.HomeClubDarkBrushes[0]
                        : matchScreenModel.BannerModel.AwayClubDarkBrushes[0];
                    ForegroundBrush = club.Id == match.HomeClub.Id
                        ? matchScreenModel.BannerModel.HomeClubLightBrushes[1]
                        : matchScreenModel.BannerModel.AwayClubLightBrushes[1];
                }
                else
                {
                    // Null or empty neutral text makes all three brushes transparent, so the row
                    // shows nothing.
                    BackgroundBrush1 = string.IsNullOrEmpty(TeamMatchTextProgress.Text) ? Brushes.Transparent : ColorTheme.GetBrush("brush-widget-item-default-background-light");
                    BackgroundBrush2 = string.IsNullOrEmpty(TeamMatchTextProgress.Text) ? Brushes.Transparent : ColorTheme.GetBrush("brush-widget-item-default-background-dark");
                    ForegroundBrush = string.IsNullOrEmpty(TeamMatchTextProgress.Text) ? Brushes.Transparent : ColorTheme.GetBrush("brush-window-foreground");
                }
                
                Text = teamMatchTextProgress.Text;
                // This branch reads Club.Id, so an animated entry must have a club set.
                if (teamMatchTextProgress.Animation)
                {
                    // Home club event
                    if (matchScreenModel.Match.HomeClub.Id == teamMatchTextProgress.Club.Id)
                    {
                        await DoAnimation(matchScreenModel, matchScreenModel.BannerModel.HomeClubDarkBrushes, matchScreenModel.BannerModel.HomeClubLightBrushes);
                    }
                    // Away club event
                    else
                    {
                        await DoAnimation(matchScreenModel, matchScreenModel.BannerModel.AwayClubDarkBrushes, matchScreenModel.BannerModel.AwayClubLightBrushes);
                    }
                }
            }
            else
            {
                BackgroundBrush1 = Brushes.Transparent;
                BackgroundBrush2 = Brushes.Transparent;
                ForegroundBrush = Brushes.Transparent;
                Text = "";
            }
        }

        private async Task DoAnimation(MatchScreenModel matchScreenModel, SolidColorBrush[] darkBrushes, SolidColorBrush[] lightBrushes)
        {
            // The loop runs 13 cycles of two 100 ms steps, about 2.6 seconds. It ends on dark
            // background with light text, matching the static club colors set before the
            // animation.
            for (var i = 0; i < 13; i++)
            {
                BackgroundBrush1 = lightBrushes[2];
                BackgroundBrush2 = lightBrushes[0];
                ForegroundBrush = darkBrushes[1];
                // Each delay yields, and when started from the UI thread the continuation resumes
                // there, so the brush changes stay on the dispatcher.
                await Task.Delay(100);
                
                BackgroundBrush1 = darkBrushes[2];
                BackgroundBrush2 = darkBrushes[0];
                ForegroundBrush = lightBrushes[1];
                await Task.Delay(100);
            }
        }
    }
}
