using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// The base of the products' view models: an observable, validating object that its owner cleans up
    /// (unsubscribes, stops timers) when its view goes away.
    /// </summary>
    public abstract class CommonViewModelBase : SeObservableObject, ICleanup
    {
        /// <summary>True once <see cref="Cleanup"/> has run.</summary>
        public bool IsCleanedUp { get; private set; }

        public virtual void Cleanup()
        {
            IsCleanedUp = true;
        }
    }
}
