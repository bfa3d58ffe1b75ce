/*
 * Turns the user's message list into a paged, date-grouped list of row models, one per message.
 * The control model wraps the list in a MessagesScreenPagging and sets up prior and next arrow
 * buttons whose enabled state is copied from the pager. RefreshModel rebuilds the row collection
 * for the current page. Each row model reads its message's string Parameters by message type and
 * looks up the sponsor, player, club or nation they refer to in GameDatabaseService. It then
 * formats the row text from a language template keyed by HeaderKey. The row's link button opens a
 * screen chosen by the same type.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.Services;
using ELBELIA.Services.Screen;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ELBELIA.UI
{
    /// <summary>
    /// Keeps the whole message list but exposes only the current page, as
    /// ItemControlModelCollection. The page position is held by Pagging, and only the prior and
    /// next click handlers move it.
    /// </summary>
    public class MessagesScreen_MessagesControlModel : BaseModel
    {
        #region Fields

        private List<GameUserMessage> _messageList;
        /// <summary>
        /// A new collection replaces this one on every refresh rather than being cleared, so
        /// anything holding the old instance still sees the previous page.
        /// </summary>
        private SmartCollection<MessagesScreen_MessagesControl_ItemControlModel> _itemControlModelCollection;

        /// <summary>
        /// Built once from MessageList during initialization. It is asked for the current page and
        /// for the enabled flags of both arrow buttons.
        /// </summary>
        private MessagesScreenPagging<GameUserMessage> _pagging;

        private ButtonModel _priorButtonModel;
        private ButtonModel _nextButtonModel;

        #endregion



        #region Properties

        public List<GameUserMessage> MessageList
        {
            get => _messageList;
            set => SetField(ref _messageList, value);
        }
        public SmartCollection<MessagesScreen_MessagesControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }

        public MessagesScreenPagging<GameUserMessage> Pagging
        {
            get => _pagging;
            set => SetField(ref _pagging, value);
        }

        public ButtonModel PriorButtonModel
        {
            get => _priorButtonModel;
            set => SetField(ref _priorButtonModel, value);
        }
        public ButtonModel NextButtonModel
        {
            get => _nextButtonModel;
            set => SetField(ref _nextButtonModel, value);
        }

        #endregion



        #region Constructors

        public MessagesScreen_MessagesControlModel(List<GameUserMessage> messageList)
        {
            // Must be set before InitializeModel runs, because initialization reads MessageList to
            // set the empty-state visibility and to build the pager.
            MessageList = messageList;

            InitializeModel();
        }

        #endregion



        #region Methods

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            Language = new LanguageModel<string>(GameLanguageService.Get("messages"), GameLanguageService.Get("no_messages"));

            AlternativeControlsVisibility = (MessageList.Count == 0).ToVisibility();

            Pagging = new MessagesScreenPagging<GameUserMessage>(MessageList);

            // The enabled state is only copied from the pager here and in the click handlers.
            // Nothing else links these flags to Pagging, so any new way of moving pages must copy
            // them again.
            PriorButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/LeftTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                IsEnabled = Pagging.IsPriorButtonEnabled
            };

            NextButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/RightTinyArrow_128x128.png", UriKind.RelativeOrAbsolute),
                IconSize = 14,
                DarkBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background"),
                LightBrush = ColorTheme.GetBrush("brush-standart_button-secondary_action-background-hover"),
                IsEnabled = Pagging.IsNextButtonEnabled
            };

            // For an empty list no rows are built, so ItemControlModelCollection stays null.
            if (MessageList == null || MessageList.Count == 0) return;

            RefreshModel();

            UnlockInitialization();
        }

        public void RefreshModel()
        {
            // The refresh lock makes a nested or repeated call return at once. It is released once
            // the new collection has been assigned.
            if (IsRefreshLocked) return;
            LockRefresh();

            // Only the current page's messages become rows; the page size and the order come from
            // the pager.
            List<GameUserMessage> pageMessages = Pagging.GetPage();

            // Starting from DateTime.MinValue makes the first message on every page open a group,
            // unless its date is exactly MinValue.
            DateTime lastMessageDate = DateTime.MinValue;
            List<MessagesScreen_MessagesControl_ItemControlModel> itemControlModelList = new List<MessagesScreen_MessagesControl_ItemControlModel>();
            for (int i = 0; i < pageMessages.Count; i++)
            {
                // A group starts whenever a message's date differs in ticks from the previous
                // row's date, so grouping only merges equal dates that sit next to each other. For
                // example, dates D1, D1, D2, D1 give true, false, true, true.
                bool newGroup = pageMessages[i].Date.Ticks != lastMessageDate.Ticks;
                lastMessageDate = newGroup ? pageMessages[i].Date : lastMessageDate;

                // The index is the position within the page, not within the whole list, so row
                // striping restarts at 0 on each page.
                itemControlModelList.Add(new MessagesScreen_MessagesControl_ItemControlModel(i, pageMessages[i], newGroup));
            }
            ItemControlModelCollection = new SmartCollection<MessagesScreen_MessagesControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            UnlockRefresh();
        }

        #endregion



        #region Handlers

        public void PriorPageButtonClickAction()
        {
            // If PriorPage returns false, the buttons and rows are left untouched.
            if (!Pagging.PriorPage()) return;

            // Both buttons are updated, since a page move can change either flag.
            PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
            NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;

            RefreshModel();
        }

        public void NextPageButtonClickAction()
        {
            // Works like the prior handler: a false result from NextPage leaves everything as it
            // is; otherwise both flags and the rows are refreshed.
            if (!Pagging.NextPage()) return;

            PriorButtonModel.IsEnabled = Pagging.IsPriorButtonEnabled;
            NextButtonModel.IsEnabled = Pagging.IsNextButtonEnabled;

            RefreshModel();
        }

        #endregion
    }

    /// <summary>
    /// Row model for one message. The constructor resolves the message's parameters into a date
    /// header, an image with its placement, a text and a link button. The click handler later uses
    /// the same parameters to choose a target screen.
    /// </summary>
    public class MessagesScreen_MessagesControl_ItemControlModel : BaseModel
    {
        #region Fields

        private int _index;
        private GameUserMessage _message;
        /// <summary>
        /// True only for the first row of a run of same-date messages; it decides whether Date gets
        /// filled.
        /// </summary>
        private bool _newGroup;

        private string _date;
        /// <summary>
        /// Image placement values set per message type. They stay 0, and Image stays null, for
        /// types handled by the default branch.
        /// </summary>
        private int _imageLeft;
        private int _imageTop;
        private int _imageWidth;
        private int _imageHeight;
        private int _imageMargin;
        private byte[] _image;
        private string _text;
        private ButtonModel _linkButtonModel;
        private SolidColorBrush _backgroundBrush;

        #endregion



        #region Properties

        public int Index
        {
            get => _index;
            set => SetField(ref _index, value);
        }
        public GameUserMessage Message
        {
            get => _message;
            set => SetField(ref _message, value);
        }
        public bool NewGroup
        {
            get => _newGroup;
            set => SetField(ref _newGroup, value);
        }

        public string Date
        {
            get => _date;
            set => SetField(ref _date, value);
        }
        public int ImageLeft
        {
            get => _imageLeft;
            set => SetField(ref _imageLeft, value);
        }
        public int ImageTop
        {
            get => _imageTop;
            set => SetField(ref _imageTop, value);
        }
        public int ImageWidth
        {
            get => _imageWidth;
            set => SetField(ref _imageWidth, value);
        }
        public int ImageHeight
        {
            get => _imageHeight;
            set => SetField(ref _imageHeight, value);
        }
        public int ImageMargin
        {
            get => _imageMargin;
            set => SetField(ref _imageMargin, value);
        }
        public byte[] Image
        {
            get => _image;
            set => SetField(ref _image, value);
        }
        public string Text
        {
            get => _text;
            set => SetField(ref _text, value);
        }
        public ButtonModel LinkButtonModel
        {
            get => _linkButtonModel;
            set => SetField(ref _linkButtonModel, value);
        }
        public SolidColorBrush BackgroundBrush
        {
            get => _backgroundBrush;
            set => SetField(ref _backgroundBrush, value);
        }

        #endregion



        #region Constructors

        public MessagesScreen_MessagesControl_ItemControlModel(int index, GameUserMessage message, bool newGroup)
        {
            Index = index;
            Message = message;
            NewGroup = newGroup;

            InitializeModel();
        }

        #endregion



        #region Methods

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;
            LockInitialization();

            // Rows that do not open a group get an empty string, so each date is shown only on the
            // first row of its run.
            Date = NewGroup ? Message.Date.ToDateString() : "";

            // The link button is visible unless the SponsorOffer branch or the default branch
            // turns it off.
            bool buttonVisibility = true;
            switch (Message.Type)
            {
                case EGameUserMessageType.SponsorOffer:
                    // For SponsorOffer, Parameters[0] is the sponsor key, [1] a price formatted as
                    // money and [3] the user sponsor offer key. int.Parse throws if [1] or [2] is
                    // not an integer.
                    GameSponsor sponsor = GameDatabaseService.GetSponsor(Message.Parameters[0]);
                    string priceText = int.Parse(Message.Parameters[1]).ToMoneyString(false, false, true);
                    int priceAmount = int.Parse(Message.Parameters[2]);
                    GameUserSponsorOffer userSponsorOffer = GameDatabaseService.GetUserSponsorOffer(Message.Parameters[3]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = sponsor.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), sponsor.Name, priceText);
                    // The link button appears only when a user sponsor offer is found for
                    // Parameters[3].
                    buttonVisibility = userSponsorOffer != null;
                    break;
                case EGameUserMessageType.PlayerInjured:
                    // Parameters[0] is the player key, [1] the club key, and [2] an integer
                    // rendered by ToMonthsWeeksDays. The club's image is shown.
                    GamePlayer planyerInjured = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubInjured = GameDatabaseService.GetClub(Message.Parameters[1]);
                    string timeDif = int.Parse(Message.Parameters[2]).ToMonthsWeeksDays();

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubInjured.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), planyerInjured.NameAndSurname, timeDif);
                    break;
                case EGameUserMessageType.PlayerSigned:
                    // Parameters[0] is the player, [1] the club, [2] an integer that gets an "s"
                    // appended (3 becomes "3s"), and [3] an amount formatted as money. The
                    // template receives player, club name, that text and the amount, in that
                    // order.
                    GamePlayer playerSigned = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubSigned = GameDatabaseService.GetClub(Message.Parameters[1]);
                    string yearDif = $"{int.Parse(Message.Parameters[2])}s";
                    string amount = int.Parse(Message.Parameters[3]).ToMoneyString(false, false, true);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubSigned.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), playerSigned.NameAndSurname, clubSigned.CurrentName, yearDif, amount);
                    break;
                case EGameUserMessageType.PlayerExchanged:
                    // Parameters[0] is the player, [1] the club left and [2] the club joined. The
                    // joined club's image is shown, and both club names go into the template after
                    // the player.
                    GamePlayer playerExchanged = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubFrom = GameDatabaseService.GetClub(Message.Parameters[1]);
                    GameClub clubTo = GameDatabaseService.GetClub(Message.Parameters[2]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubTo.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), playerExchanged.NameAndSurname, clubFrom.CurrentName, clubTo.CurrentName);
                    break;
                case EGameUserMessageType.PlayerLoaned:
                    // Same parameter layout as an exchange: player, from-club, to-club, with the
                    // to-club's image.
                    GamePlayer playerLoaned = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubLoanedFrom = GameDatabaseService.GetClub(Message.Parameters[1]);
                    GameClub clubLoanedTo = GameDatabaseService.GetClub(Message.Parameters[2]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubLoanedTo.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), playerLoaned.NameAndSurname, clubLoanedFrom.CurrentName, clubLoanedTo.CurrentName);
                    break;
                case EGameUserMessageType.PlayerFired:
                    // Parameters[0] is the player and [1] the club, whose image and name are used.
                    GamePlayer playerFired = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubFired = GameDatabaseService.GetClub(Message.Parameters[1]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubFired.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), playerFired.NameAndSurname, clubFired.CurrentName);
                    break;
                case EGameUserMessageType.PlayerRetired:
                    // Same layout and output as the fired case: player, then the club that
                    // supplies the image and name.
                    GamePlayer playerRetired = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub clubRetired = GameDatabaseService.GetClub(Message.Parameters[1]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = clubRetired.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), playerRetired.NameAndSurname, clubRetired.CurrentName);
                    break;
                case EGameUserMessageType.WorldChampionshipWinner:
                    // The only branch with a nation image and margin 8 instead of 3. The
                    // template's first argument is CurrentSeasonYear + 1 from the database
                    // constants, not a message parameter.
                    GameNation championshipWinner = GameDatabaseService.GetNation(Message.Parameters[0]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 8;
                    Image = championshipWinner.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), GameDatabaseService.Constants.CurrentSeasonYear + 1, championshipWinner.CurrentName);
                    break;
                case EGameUserMessageType.FirstDraftPick:
                    // Parameters[0] is the player and [1] the club. As in the championship case,
                    // the template starts with CurrentSeasonYear + 1.
                    GamePlayer firstDraftPickplayer = GameDatabaseService.GetPlayer(Message.Parameters[0]);
                    GameClub firstDraftPickClub = GameDatabaseService.GetClub(Message.Parameters[1]);

                    ImageLeft = 110;
                    ImageTop = 12;
                    ImageWidth = 36;
                    ImageHeight = 36;
                    ImageMargin = 3;
                    Image = firstDraftPickClub.Image;
                    Text = string.Format(GameLanguageService.Get(Message.HeaderKey), GameDatabaseService.Constants.CurrentSeasonYear + 1, firstDraftPickplayer.NameAndSurname, firstDraftPickClub.CurrentName);
                    break;
                default:
                    // Unknown types show the enum name as text, with no image and no link button.
                    Text = $"{Message.Type}";
                    buttonVisibility = false;
                    break;
            }

            // Striping: an even index gives a light row with a dark-shaded button brush, and an
            // odd index the reverse. For example, index 0 has a light row and a dark button, and
            // index 1 a dark row and a light button.
            LinkButtonModel = new ButtonModel()
            {
                Icon = new Uri("/Resources/Graphics/Icons/White/RightArrow_128x128.png", UriKind.RelativeOrAbsolute),
                DarkBrush = Brushes.Transparent,
                LightBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-dark") : ColorTheme.GetBrush("brush-widget-item-default-background-light"),
                Visibility = buttonVisibility.ToVisibility()
            };

            BackgroundBrush = Index % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }

        #endregion



        #region Handlers

        public void LinkButtonClickAction()
        {
            // The target screen follows the message type. Types not listed here, including those
            // shown through the default branch above, do nothing on click.
            switch (Message.Type)
            {
                case EGameUserMessageType.SponsorOffer:
                    GameScreenService.MoveToScreen(EGameScreen.Finances);
                    break;
                case EGameUserMessageType.PlayerInjured:
                case EGameUserMessageType.PlayerSigned:
                case EGameUserMessageType.PlayerExchanged:
                case EGameUserMessageType.PlayerLoaned:
                case EGameUserMessageType.PlayerFired:
                case EGameUserMessageType.PlayerRetired:
                case EGameUserMessageType.FirstDraftPick:
                    // Every player-related type keeps the player key in Parameters[0], so one
                    // lookup covers them all. The player screen opens in Info mode with that
                    // player's Id.
                    GamePlayer injuredPlayer = GameDatabaseService.GetPlayer(Message.Parameters[0]);

                    GameScreenService.MoveToScreen(EGameScreen.Player, $"{EPlayerScreenMode.Info}", injuredPlayer.Id);
                    break;
                case EGameUserMessageType.WorldChampionshipWinner:
                    // Opens the nation tournament screen without passing the nation from
                    // Parameters[0].
                    GameScreenService.MoveToScreen(EGameScreen.NationTournament);
                    break;
            }
        }

        #endregion
    }
}
