using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Zalvadex.Mobile.Utils
{
    /// <summary>
    /// An ObservableCollection that also raises ItemPropertyChanged (sender: the item) when an item it holds
    /// raises PropertyChanged.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
            foreach (var item in this)
                Subscribe(item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var item in e.OldItems)
                    Unsubscribe(item);
            if (e.NewItems != null)
                foreach (var item in e.NewItems)
                    Subscribe(item);
            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                Unsubscribe(item);
            base.ClearItems();
        }

        private void Subscribe(object item)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
                notifying.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void Unsubscribe(object item)
        {
            if (item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
