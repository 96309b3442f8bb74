namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>Whether a view listens to an observable list; owners reload the list when one binds.</summary>
    public class CollectionNotifier : NotifyPropertyChangedBase
    {
        private bool _isBound;

        public bool IsBound
        {
            get => _isBound;
            internal set => Set(ref _isBound, value);
        }
    }
}
