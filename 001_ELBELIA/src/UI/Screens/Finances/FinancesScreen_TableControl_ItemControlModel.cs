using System.Linq;
using System.Windows.Media;
using ELBELIA.RT;
using ELBELIA.RT.Services;
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.Common;
using RT.Shared;

namespace ELBELIA.UI
{
    /// <summary>
    /// One row of the finances table: a label plus this season's monthly and yearly totals for one
    /// diary type.
    /// </summary>
    public class FinancesScreen_TableControl_ItemControlModel : BaseModel
    {
        #region Backing Fields

        private int _row;
        private EGameFinancesDiary _type;
        private string _text;
        private string _monthly;
        private string _yearly;
        private SolidColorBrush _backgroundBrush;

        #endregion

        #region Properties

        public int Row
        {
            get { return _row; }
            set { SetField(ref _row, value); }
        }

        public EGameFinancesDiary Type
        {
            get { return _type; }
            set { SetField(ref _type, value); }
        }

        public string Text
        {
            get { return _text; }
            set { SetField(ref _text, value); }
        }

        public string Monthly
        {
            get { return _monthly; }
            set { SetField(ref _monthly, value); }
        }

        public string Yearly
        {
            get { return _yearly; }
            set { SetField(ref _yearly, value); }
        }

        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { SetField(ref _backgroundBrush, value); }
        }

        #endregion

        #region Constructors

        public FinancesScreen_TableControl_ItemControlModel(int row, EGameFinancesDiary type)
        {
            Row = row;
            Type = type;

            InitializeModel();
        }

        #endregion

        #region Instance Methods

        #region Initialize Model

        public void InitializeModel()
        {
            if (IsInitializationLocked) return;

            LockInitialization();

            // Both transfer directions share one label. Any type without its own case uses its
            // enum name as the language key.
            switch (Type)
            {
                case EGameFinancesDiary.Sponsors:
                    Text = GameLanguageService.Get("sponsors");
                    break;
                case EGameFinancesDiary.Tickets:
                    Text = GameLanguageService.Get("tickets");
                    break;
                case EGameFinancesDiary.TransfersPlus:
                case EGameFinancesDiary.TransfersMinus:
                    Text = GameLanguageService.Get("transfers");
                    break;
                case EGameFinancesDiary.Prize:
                    Text = GameLanguageService.Get("prize");
                    break;
                case EGameFinancesDiary.Wages:
                    Text = GameLanguageService.Get("wage");
                    break;
                case EGameFinancesDiary.Upgrades:
                    Text = GameLanguageService.Get("facilities");
                    break;
                default:
                    Text = GameLanguageService.Get($"{Type}");
                    break;
            }

            var currentMonth = GameDatabaseService.Constants.CurrentDate.Month;
            // Only entries from the current season year and of this row's type are counted.
            var userFinancesDiaryList = GameDatabaseService.GetUserFinancesDiaryList(GameDatabaseService.Constants.CurrentSeasonYear)
                .Where(x => x.Type == Type)
                .ToList();

            // Each entry is rounded before summing, so the total is a sum of rounded amounts, not
            // a rounded sum. Monthly keeps only entries from the current month.
            Monthly = userFinancesDiaryList.Where(x => x.Month == currentMonth).Sum(x => x.Money.ToRoundedNumber()).ToMoneyString(false, false, false);
            Yearly = userFinancesDiaryList.Sum(x => x.Money.ToRoundedNumber()).ToMoneyString(false, false, false);

            // Even rows get the light stripe and odd rows the dark one, so neighbouring rows
            // alternate.
            BackgroundBrush = Row % 2 == 0 ? ColorTheme.GetBrush("brush-widget-item-default-background-light") : ColorTheme.GetBrush("brush-widget-item-default-background-dark");

            UnlockInitialization();
        }

        #endregion

        #endregion
    }
}
