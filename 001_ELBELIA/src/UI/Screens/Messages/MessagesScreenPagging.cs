/*
 * Holds a list and a zero-based current page index, moves that index one page at a time, returns
 * the items of the current page and raises change notifications for the page and for flags that
 * enable prior/next buttons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ELBELIA.Common;

namespace ELBELIA.UI
{
    public class MessagesScreenPagging<T> : BaseModel
    {
        /// <summary>
        /// The last page index is (Count - 1) / PAGE_SIZE, so 27 items give pages 0, 1 and 2.
        /// </summary>
        public const int PAGE_SIZE = 13;
        private bool _isPriorButtonEnabled;
        private bool _isNextButtonEnabled;
        private int _currentPage = 0;
        private List<T> _itemList;

        public bool IsPriorButtonEnabled
        {
            get => this._isPriorButtonEnabled;
            set => this.SetField(ref this._isPriorButtonEnabled, value, nameof(IsPriorButtonEnabled));
        }

        public bool IsNextButtonEnabled
        {
            get => this._isNextButtonEnabled;
            set => this.SetField(ref this._isNextButtonEnabled, value, nameof(IsNextButtonEnabled));
        }

        public List<T> ItemList
        {
            get => this._itemList;
            set => this.SetField(ref this._itemList, value, nameof(ItemList));
        }

        public int CurrentPage
        {
            get => this._currentPage;
            set => this.SetField(ref this._currentPage, value, nameof(CurrentPage));
        }
        public MessagesScreenPagging(List<T> itemList)
        {
            ItemList = itemList;
            IsPriorButtonEnabled = ItemList?.Count > 0 && CurrentPage > 0;
            // A null or empty list leaves both flags false.
            IsNextButtonEnabled = ItemList?.Count > 0 && CurrentPage < (ItemList.Count - 1) / PAGE_SIZE;
        }

        public bool PriorPage()
        {
            CurrentPage --;
            IsPriorButtonEnabled = ItemList?.Count > 0 && CurrentPage > 0;
            IsNextButtonEnabled = ItemList?.Count > 0 && CurrentPage < (ItemList.Count - 1) / PAGE_SIZE;
            // Returns false when there is no earlier page, after putting the index back to 0.
            if (CurrentPage < 0)
            {
                CurrentPage = 0;
                return false;
            }
            return true;
        }

        public bool NextPage()
        {
            CurrentPage ++;
            IsPriorButtonEnabled = ItemList?.Count > 0 && CurrentPage > 0;
            IsNextButtonEnabled = ItemList?.Count > 0 && CurrentPage < (ItemList.Count - 1) / PAGE_SIZE;
            // Moving past the last page clamps back to it and returns false; with 20 items the
            // index stays at 1.
            if (CurrentPage > (ItemList.Count - 1) / PAGE_SIZE)
            {
                CurrentPage = ((ItemList.Count - 1) / PAGE_SIZE);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Page 1 of 20 items skips 13 and returns the remaining 7; a null or empty list gives a
        /// new empty list.
        /// </summary>
        public List<T> GetPage()
        {
            if (ItemList?.Count > 0)
                return ItemList.Skip(CurrentPage * PAGE_SIZE).Take(PAGE_SIZE).ToList();
            return new List<T>();
        }
    }
}
