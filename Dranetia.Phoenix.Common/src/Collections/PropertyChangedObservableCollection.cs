using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>An observable collection that also raises <see cref="ItemPropertyChanged"/> when one of its items changes a property.</summary>
    public class PropertyChangedObservableCollection<T> : ObservableCollection<T>
        where T : INotifyPropertyChanged
    {
        public PropertyChangedObservableCollection()
        {
        }

        public PropertyChangedObservableCollection(IEnumerable<T> items)
        {
            foreach (T item in items ?? Enumerable.Empty<T>())
            {
                Add(item);
            }
        }

        public event PropertyChangedEventHandler ItemPropertyChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void SetItem(int index, T item)
        {
            if (this[index] != null)
            {
                this[index].PropertyChanged -= OnItemPropertyChanged;
            }
            base.SetItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] != null)
            {
                this[index].PropertyChanged -= OnItemPropertyChanged;
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this.Where(i => i != null))
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            base.ClearItems();
        }

        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => ItemPropertyChanged?.Invoke(sender, e);

        /// <summary>Raises PropertyChanged for a property of the collection itself.</summary>
        protected void NotifyPropertyChanged(string propertyName) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }
}
