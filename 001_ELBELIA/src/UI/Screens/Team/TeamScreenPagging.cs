/*
 * Splits a player list into fixed pages of PAGE_SIZE players and tracks which page is shown, with
 * bindable flags for the prior and next buttons and for the visibility of the paging controls.
 * PriorPage and NextPage move CurrentPage by one and recompute both button flags. If the move
 * leaves the valid range, they clamp CurrentPage back into it and return false.
 * GetPaggedPlayerList reads CurrentPage to cut out the current slice, or returns the whole list
 * when paging is off.
 */
using ELBELIA.Common;
using ELBELIA.RT;
using ELBELIA.RT.Database.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ELBELIA.UI {
    public class TeamScreenPagging : BaseModel {
        #region Pagging Properties
        private bool _usePagging;
        public const int PAGE_SIZE = 20;

        public bool UsePagging {
            get { return _usePagging; }
            set { SetField(ref _usePagging, value); }
        }

        private Visibility _paggingControlsVisibility;
        public Visibility PaggingControlsVisibility {
            get { return _paggingControlsVisibility; }
            set { SetField(ref _paggingControlsVisibility, value); }
        }

        private bool _isPriorButtonEnabled;
        public bool IsPriorButtonEnabled {
            get { return _isPriorButtonEnabled; }
            set { SetField(ref _isPriorButtonEnabled, value); }
        }

        private bool _isNextButtonEnabled;
        public bool IsNextButtonEnabled {
            get { return _isNextButtonEnabled; }
            set { SetField(ref _isNextButtonEnabled, value); }
        }

        private List<GamePlayer> _playerList;
        public List<GamePlayer> PlayerList {
            get { return _playerList; }
            set { SetField(ref _playerList, value); }
        }

        private int _currentPage;
        public int CurrentPage {
            get { return _currentPage; }
            set { SetField(ref _currentPage, value); }
        }
        #endregion

        public TeamScreenPagging(List<GamePlayer> playerList, bool usePagging) {
            PlayerList = playerList;
            UsePagging = usePagging;
            PaggingControlsVisibility = usePagging.ToVisibility();
            // CurrentPage still holds its default of 0 here, so the prior button always starts
            // disabled.
            IsPriorButtonEnabled = PlayerList?.Count > 0 && CurrentPage > 0;
            // The last page index is (Count - 1) / PAGE_SIZE. For example, 45 players give 44 / 20
            // = 2, so pages are 0 to 2, and exactly 20 players give 19 / 20 = 0, a single page.
            IsNextButtonEnabled = PlayerList?.Count > 0 && CurrentPage < (PlayerList.Count - 1) / PAGE_SIZE;
        }

        public bool PriorPage() {
            CurrentPage--;
            IsPriorButtonEnabled = PlayerList?.Count > 0 && CurrentPage > 0;
            IsNextButtonEnabled = PlayerList?.Count > 0 && CurrentPage < (PlayerList.Count - 1) / PAGE_SIZE;

            // Stepping back from page 0 lands on -1 and is undone here, and false tells the caller
            // that nothing moved.
            if (CurrentPage < 0) {
                CurrentPage = 0;
                return false;
            }

            return true;
        }

        public bool NextPage() {
            CurrentPage++;
            IsPriorButtonEnabled = PlayerList?.Count > 0 && CurrentPage > 0;
            IsNextButtonEnabled = PlayerList?.Count > 0 && CurrentPage < (PlayerList.Count - 1) / PAGE_SIZE;

            // For example, with 45 players on page 2, the step goes to 3, which is above 2, so the
            // page is set back to 2 and false is returned.
            if (CurrentPage > (PlayerList.Count - 1) / PAGE_SIZE) {
                CurrentPage = (PlayerList.Count - 1) / PAGE_SIZE;
                return false;
            }

            return true;
        }

        public List<GamePlayer> GetPaggedPlayerList() {
            if (PlayerList?.Count > 0) {
                // For page 2 of 45 players this skips 40 and takes the remaining 5. With paging
                // off, the caller gets the PlayerList instance itself rather than a new list.
                return UsePagging ? PlayerList.Skip(CurrentPage * PAGE_SIZE).Take(PAGE_SIZE).ToList() : PlayerList;
            }

            // A null or empty PlayerList yields a fresh empty list, so callers never receive null.
            return new List<GamePlayer>();
        }
    }
}
