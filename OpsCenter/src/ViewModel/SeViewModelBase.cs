using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.ViewModel
{
    /// <summary>
    /// Abstract class for display view models
    /// </summary>
    public abstract class SeViewModelBase : CommonViewModelBase
    {
        /// <summary>
        /// Gets the shared context for this ViewModel.
        /// </summary>
        public ViewModelContext Context { get; private set; }

        /// <summary>
        /// The default constructor/
        /// </summary>
        protected SeViewModelBase() : this(null, new ViewModelContext()) { }

        /// <summary>
        /// Constructor initialize with a <paramref name="viewModelContext"/>.
        /// </summary>
        /// <param name="viewModelContext">viewModelContext being passed</param>
        protected SeViewModelBase(ViewModelContext viewModelContext) : this(null, viewModelContext) { }

        /// <summary>
        /// Constructor initialize with a <paramref name="messenger"/>.
        /// </summary>
        /// <param name="messenger">Messenger being passed</param>
        protected SeViewModelBase(IMessenger messenger) : this(messenger, new ViewModelContext()) { }

        /// <summary>
        /// Constructor initialize with a <paramref name="messenger"/>.
        /// </summary>
        /// <param name="messenger">Messenger being passed</param>
        /// <param name="viewModelContext">View model context being passed</param>
        protected SeViewModelBase(IMessenger messenger, ViewModelContext viewModelContext) : base(messenger)
        {
            // Context can be any value the caller passes, including null. Only the constructors
            // that take no context create a new ViewModelContext.
            Context = viewModelContext;
        }

        /// <summary>
        /// The view model is being unloaded.
        /// </summary>
        public override void Cleanup()
        {
            // Any cursor override is cleared when a view model unloads, so a busy or drag cursor
            // set by this view does not stay after it closes.
            CursorHelper.OverrideCursor(null);
            base.Cleanup();
        }
    }
}
