using Dranetia.Phoenix.Common.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Collections
{
    public class SelectionObservableCollection<T> : PropertyChangedObservableCollection<SelectionItem<T>>
    {

        /// <summary>
        /// Any add, remove, reset or replace recomputes IsAnySelected.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            UpdateAnySelected();
        }

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSelected changes matter; other item property changes leave the flag alone.
            if (string.Equals(e.PropertyName, "IsSelected"))
            {
                UpdateAnySelected();
            }
        }

        /// <summary>
        /// checks to see if any one has been selected from list
        /// if there is some change, the inner variable will be updated
        /// </summary>
        private void UpdateAnySelected()
        {
            // An empty collection gives false.
            IsAnySelected = Items.Any(r => r.IsSelected);
        }

        private bool _isAnySelected;
        /// <summary>
        /// returns whether any item in the collection is selected
        /// </summary>
        public bool IsAnySelected
        {
            get { return _isAnySelected; }

            set
            {
                // Notifies only on a real change, so bindings are not refreshed for each item
                // toggle.
                if (_isAnySelected != value)
                {
                    _isAnySelected = value;
                    NotifyPropertyChanged(nameof(IsAnySelected));
                }
            }
        }
    }
}
