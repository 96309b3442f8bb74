using Dranetia.Phoenix.Common.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Collections
{
    /// <summary>
    /// This class is an encapsulation of a class to mix in selection
    /// capabilities when just being instances of classes. Everything that
    /// can be wrapped here, can be markes with selection properties.
    /// </summary>
    /// <typeparam name="T">Encapsulated class.</typeparam>
    public class SelectionItem<T> : SeObservableObject
    {
        private bool _isSelected;
        /// <summary>
        /// Sets IsSelected through the property, so the initial value also raises a change
        /// notification.
        /// </summary>
        public SelectionItem(T element, bool isSelected)
        {
            this.Element = element;
            this.IsSelected = isSelected;
        }

        public SelectionItem(T element)
            : this(element, false)
        { }

        /// <summary>
        /// Property for selection information.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Raises a notification on every assignment, even when the value is unchanged.
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Encapsulated element.
        /// </summary>
        public T Element { get; set; }
    }

    /// <summary>
    /// This class marks a generic list to be able to combine selection
    /// information to the list elements and to query/set the selections.
    /// </summary>
    /// <typeparam name="T">Element Type of the list.</typeparam>
    public class SelectionList<T> : List<SelectionItem<T>>
    {
        public SelectionList()
        { }

        /// <summary>
        /// This constructor fills the List immediatly from the given
        /// enumerable using the element type as generic type. All generated
        /// selection items will have the default values, i.e. not selected.
        /// </summary>
        /// <param name="elements">Elements to fill in.</param>
        public SelectionList(IEnumerable<T> elements)
        {
            // Every element is wrapped unselected; duplicates become separate items, and a null
            // enumerable throws.
            foreach (var e in elements)
            {
                AddItem(e);
            }
        }

        /// <summary>
        /// This method adds a new item using the element type as generic type.
        /// It automatically creates the corresponding selection item for the
        /// element.
        /// </summary>
        /// <param name="element">Element to add.</param>
        public void AddItem(T element)
        {
            var selItem = new SelectionItem<T>(element);
            Add(selItem);
        }

        /// <summary>
        /// Query method to get all selected items in the list.
        /// </summary>
        /// <returns>Enumeration of selected items.</returns>
        public IEnumerable<T> GetSelection() =>
            this.Where(e => e.IsSelected).Select(e => e.Element);

        /// <summary>
        /// Generic Query method to get all selected/projected items in the
        /// list.
        /// </summary>
        /// <typeparam name="U">Generic projected type.</typeparam>
        /// <param name="expression">Projection function.</param>
        /// <returns>Enumeration of selected elements after projection.</returns>
        public IEnumerable<U> GetSelection<U>
            (System.Func<SelectionItem<T>, U> expression)
        => this.Where(e => e.IsSelected).Select(expression);
    }
}
