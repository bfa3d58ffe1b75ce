/*
 * Shows one nation, league or club as an image with a text label and two border brushes, and opens
 * that entity's screen when the label is clicked. The entity constructors store the entity and
 * display options, then call InitializeModel. InitializeModel first places the image and text on
 * the left or right side, then fills text, image and brushes from Nation, League or Club, taking
 * the first one that is set in that order. LinkClickAction uses the same order to pick the target
 * screen. The parameterless constructor only collapses the control and sets no entity, so
 * InitializeModel is never run for it.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.UI
{
    public class LogoWithTextControlModel : BaseModel
    {
        #region Fields

        private GameNation _nation;
        private GameLeague _league;
        private GameClub _club;
        private SolidColorBrush _outBorder;
        private SolidColorBrush _inBorder;
        private byte[] _image;
        /// <summary>
        /// Each position pair is nullable because InitializeModel gives a value to only one side of
        /// the pair and leaves the other side null.
        /// </summary>
        private double? _leftImagePosition;
        private double? _rightImagePosition;
        private string _text;
        private double? _leftTextPosition;
        private double? _rightTextPosition;
        private TextAlignment _textAlignment;
        private bool _shortText;
        private bool _mirrored;

        #endregion Fields

        #region Properties

        public GameNation Nation
        {
            get => _nation;
            set => SetField(ref _nation, value);
        }

        public GameLeague League
        {
            get => _league;
            set => SetField(ref _league, value);
        }

        public GameClub Club
        {
            get => _club;
            set => SetField(ref _club, value);
        }

        public SolidColorBrush OutBorder
        {
            get => _outBorder;
            set => SetField(ref _outBorder, value);
        }

        public SolidColorBrush InBorder
        {
            get => _inBorder;
            set => SetField(ref _inBorder, value);
        }

        public byte[] Image
        {
            get => _image;
            set => SetField(ref _image, value);
        }

        public double? LeftImagePosition
        {
            get => _leftImagePosition;
            set => SetField(ref _leftImagePosition, value);
        }

        public double? RightImagePosition
        {
            get => _rightImagePosition;
            set => SetField(ref _rightImagePosition, value);
        }

        public string Text
        {
            get => _text;
            set => SetField(ref _text, value);
        }

        public double? LeftTextPosition
        {
            get => _leftTextPosition;
            set => SetField(ref _leftTextPosition, value);
        }

        public double? RightTextPosition
        {
            get => _rightTextPosition;
            set => SetField(ref _rightTextPosition, value);
        }

        public TextAlignment TextAlignment
        {
            get => _textAlignment;
            set => SetField(ref _textAlignment, value);
        }

        public bool ShortText
        {
            get => _shortText;
            set => SetField(ref _shortText, value);
        }

        public bool Mirrored
        {
            get => _mirrored;
            set => SetField(ref _mirrored, value);
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// No entity is set and InitializeModel is not called, so positions, text, image and
        /// brushes keep their defaults while the control stays collapsed.
        /// </summary>
        public LogoWithTextControlModel()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// When text is empty, shortText decides which name InitializeModel uses: ThreeLetters when
        /// true, CurrentName when false.
        /// </summary>
        public LogoWithTextControlModel(GameNation nation, string text = "", bool shortText = false, bool mirrored = false, double opacity = 1)
        {
            Visibility = Visibility.Visible;
            Nation = nation;
            Text = text;
            ShortText = shortText;
            Mirrored = mirrored;
            Opacity = opacity;

            InitializeModel();
        }

        /// <summary>
        /// There is no shortText parameter here, so ShortText stays false; InitializeModel does not
        /// read it for leagues anyway.
        /// </summary>
        public LogoWithTextControlModel(GameLeague league, string text = "", bool mirrored = false, double opacity = 1)
        {
            Visibility = Visibility.Visible;
            League = league;
            Text = text;
            Mirrored = mirrored;
            Opacity = opacity;

            InitializeModel();
        }

        public LogoWithTextControlModel(GameClub club, string text = "", bool shortText = false, bool mirrored = false, double opacity = 1)
        {
            Visibility = Visibility.Visible;
            Club = club;
            Text = text;
            ShortText = shortText;
            Mirrored = mirrored;
            Opacity = opacity;

            InitializeModel();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Layout is set before content. With Mirrored false, both left positions become 0 and 37,
        /// both right positions become null, and the text is left-aligned. With Mirrored true, the
        /// values move to the right side and the text is right-aligned. In both cases the text
        /// starts 37 units from the same edge as the image.
        /// </summary>
        public void InitializeModel()
        {
            LeftImagePosition = !Mirrored ? 0 : default(double?);
            LeftTextPosition = !Mirrored ? 37 : default(double?);
            RightImagePosition = Mirrored ? 0 : default(double?);
            RightTextPosition = Mirrored ? 37 : default(double?);
            TextAlignment = Mirrored ? TextAlignment.Right : TextAlignment.Left;

            // Nation takes precedence over League, and League over Club. If none is set, only the
            // layout above changes, and Text and Image keep their current values.
            if (Nation != null)
            {
                // A caller-supplied non-empty Text always wins. For example, with Text "" and
                // ShortText true, the label becomes Nation.ThreeLetters.
                Text = !string.IsNullOrEmpty(Text) ? Text : (ShortText ? Nation.ThreeLetters : Nation.CurrentName);
                Image = Nation.Image;
                OutBorder = Nation.ForegroundColorBrush;
                InBorder = Nation.BackgroundColorBrush;
            }
            else if (League != null)
            {
                Text = !string.IsNullOrEmpty(Text) ? Text : League.CurrentName;
                Image = League.Image;
                // A league has no brushes of its own here, so the borders come from League.Nation,
                // which must be non-null.
                OutBorder = League.Nation.ForegroundColorBrush;
                InBorder = League.Nation.BackgroundColorBrush;
            }
            else if (Club != null)
            {
                Text = !string.IsNullOrEmpty(Text) ? Text : (ShortText ? Club.ThreeLetters : Club.CurrentName);
                Image = Club.Image;
                OutBorder = Club.ForegroundColorBrush;
                InBorder = Club.BackgroundColorBrush;
            }
        }

        /// <summary>
        /// Navigation follows the same Nation, League, Club precedence as InitializeModel. A nation
        /// opens the Team screen in RosterNation mode with the nation id, and a league opens the
        /// League screen with its id.
        /// </summary>
        public void LinkClickAction()
        {
            if (Nation != null)
            {
                GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterNation}", Nation.Id);
            }
            else if (League != null)
            {
                GameScreenService.MoveToScreen(EGameScreen.League, League.Id);
            }
            else if (Club != null)
            {
                // The user's own club opens the active roster mode without an id. Any other club
                // opens RosterClub with its own id.
                if (Club.IsUserClub)
                {
                    GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterUserClubActive}");
                }
                else
                {
                    GameScreenService.MoveToScreen(EGameScreen.Team, $"{ETeamScreenMode.RosterClub}", Club.Id);
                }
            }
        }

        #endregion Methods
    }

    public partial class LogoWithTextControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The cast uses as, so this returns null when the DataContext is not a
        /// LogoWithTextControlModel.
        /// </summary>
        public LogoWithTextControlModel Model => DataContext as LogoWithTextControlModel;

        public LogoWithTextControl() => InitializeComponent();

        /// <summary>
        /// A left mouse press on the link is passed to the model, which decides where to navigate.
        /// </summary>
        private void Link_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => Model.LinkClickAction();
    }
}
