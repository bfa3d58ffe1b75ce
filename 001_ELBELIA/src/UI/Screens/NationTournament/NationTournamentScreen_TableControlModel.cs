/*
 * Builds a standings table for one nation tournament group. The full constructor stores the source
 * statistics, the number of playoff and relegation places and the sizes, then builds the rows. The
 * parameterless constructor gives a collapsed placeholder with no rows. Initialization sets ten
 * localized texts: a header, then column abbreviations. The header is the group-specific text for
 * WorldChampionship_Group_AB and the regular-stage text for any other tournament. The rows are the
 * statistics matching both the tournament and the group, in sorted order.
 */
using ELBELIA.Common;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI
{
    public class NationTournamentScreen_TableControlModel : BaseModel
    {
        #region Properties

        private List<GameNationStatistics> _statisticsList;
        public List<GameNationStatistics> StatisticsList
        {
            get => _statisticsList;
            set => SetField(ref _statisticsList, value);
        }

        private EGameNationTournament _tournament;
        public EGameNationTournament Tournament
        {
            get => _tournament;
            set => SetField(ref _tournament, value);
        }

        private EGameTournamentGroup _tournamentGroup;
        public EGameTournamentGroup TournamentGroup
        {
            get => _tournamentGroup;
            set => SetField(ref _tournamentGroup, value);
        }

        private int _playoffCount;
        public int PlayoffCount
        {
            get => _playoffCount;
            set => SetField(ref _playoffCount, value);
        }

        private int _relegationCount;
        public int RelegationCount
        {
            get => _relegationCount;
            set => SetField(ref _relegationCount, value);
        }

        /// <summary>
        /// Height and ContentHeight are only stored here. Nothing in this class reads them.
        /// </summary>
        private double _height;
        public double Height
        {
            get => _height;
            set => SetField(ref _height, value);
        }

        private double _contentHeight;
        public double ContentHeight
        {
            get => _contentHeight;
            set => SetField(ref _contentHeight, value);
        }

        private SmartCollection<NationTournamentScreen_TableControl_ItemControlModel> _itemControlModelCollection;
        public SmartCollection<NationTournamentScreen_TableControl_ItemControlModel> ItemControlModelCollection
        {
            get => _itemControlModelCollection;
            set => SetField(ref _itemControlModelCollection, value);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// This placeholder does not call InitializeModel, so ItemControlModelCollection and the
        /// other properties keep their defaults (null for references).
        /// </summary>
        public NationTournamentScreen_TableControlModel()
        {
            Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Every field is assigned before InitializeModel runs, because the filter, the header text
        /// and the row colours all read them.
        /// </summary>
        public NationTournamentScreen_TableControlModel(List<GameNationStatistics> statisticsList, EGameNationTournament tournament, EGameTournamentGroup tournamentGroup, int playoffCount, int relegationCount, double height, double contentHeight)
        {
            // Set parameters
            Visibility = Visibility.Visible;
            StatisticsList = statisticsList;
            Tournament = tournament;
            TournamentGroup = tournamentGroup;
            PlayoffCount = playoffCount;
            RelegationCount = relegationCount;
            Height = height;
            ContentHeight = contentHeight;

            // Initialize model
            InitializeModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set non-changing properties
        /// </summary>
        public void InitializeModel()
        {
            // Skip method if it's called more than once
            if (IsInitializationLocked == true) return;

            // Lock method
            LockInitialization();

            // Set language
            Language = (Tournament == EGameNationTournament.WorldChampionship_Group_AB ? GameLanguageService.Get("group_" + TournamentGroup.ToString().ToLower()) : GameLanguageService.Get("regular_stage"),
                GameLanguageService.Get("stats-gp-short"),
                GameLanguageService.Get("stats-w-short"),
                GameLanguageService.Get("stats-wo-short"),
                GameLanguageService.Get("stats-lo-short"),
                GameLanguageService.Get("stats-l-short"),
                GameLanguageService.Get("stats-gfa-short"),
                GameLanguageService.Get("stats-gpm-short"),
                GameLanguageService.Get("stats-tp-short"));

            // Set statistics
            var statisticsList = StatisticsList.Where(x => x.Tournament == Tournament && x.TournamentGroup == TournamentGroup).OrderStatistics(false, false, false).ToList();

            // Set items
            var itemControlModelList = new List<NationTournamentScreen_TableControl_ItemControlModel>();
            // Each row gets its position in the sorted list. It also gets the number of filtered
            // rows as clubsCount, so the row can find the relegation zone at the bottom of this
            // group only.
            for (var x = 0; x < statisticsList.Count; x++)
            {
                itemControlModelList.Add(new NationTournamentScreen_TableControl_ItemControlModel(x, statisticsList[x], statisticsList.Count, PlayoffCount, RelegationCount));
            }
            // The collection is created new and filled in one call, after all rows have been
            // built.
            ItemControlModelCollection = new SmartCollection<NationTournamentScreen_TableControl_ItemControlModel>();
            ItemControlModelCollection.AddRange(itemControlModelList);

            // Unlock method
            UnlockInitialization();
        }

        #endregion
    }
}
