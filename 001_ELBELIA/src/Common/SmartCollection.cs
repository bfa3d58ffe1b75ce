/*
 * Lets an ObservableCollection take a batch of items, or have its whole contents replaced, with
 * one set of change notifications rather than one per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

namespace ELBELIA.Common
{
    public class SmartCollection<T> : ObservableCollection<T>
    {
        public SmartCollection() : base()
        {
        }

        public SmartCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public SmartCollection(List<T> list) : base(list)
        {
        }

        public void AddRange(IEnumerable<T> range)
        {
            foreach (var item in range)
            {
                // Adding through the protected Items list skips the per-item CollectionChanged
                // events that the public Add would raise.
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));

            // A single Reset makes bound views reread the whole list, and it is raised even when
            // the range was empty.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Reset(IEnumerable<T> range)
        {
            this.Items.Clear();
            AddRange(range);
        }
    }
}
