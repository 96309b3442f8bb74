using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// Base of the product's view models. Minimal version written by [common-ui] so that the dialog view models and the
    /// window manager can name it; [common-core] owns this type and its full version replaces this file.
    /// </summary>
    public abstract class CommonViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
