/*
 * Wraps any object as an observable item whose display text is the wrapped object's own text,
 * raising a change notification whenever the wrapped object is replaced.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    public class TagSelectorItem : SeObservableObject
    {
        private object _wrappedObject;

        public TagSelectorItem(object wrappedObject)
        {
            WrappedObject = wrappedObject;
        }

        public object WrappedObject
        {
            get
            {
                return _wrappedObject;
            }
            set
            {
                _wrappedObject = value;
                // There is no equality check, so assigning the same object again still notifies.
                NotifyPropertyChanged(nameof(WrappedObject));
            }
        }

        public override string ToString()
        {
            // A null wrapped object falls back to the base class's text instead of throwing.
            return (WrappedObject != null) ? WrappedObject.ToString() : base.ToString();
        }
    }
}
