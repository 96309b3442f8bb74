namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Dranetia.Phoenix.UI.Dialogs;

    /// <summary>
    /// Interface defining how an object can be shutdown, either as a stand-alone model, or as part of a
    /// group of objects.
    /// </summary>
    public interface ICanShutdown : IActionableItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Where this object is in the shutdown sequence; see PhxShutdownStatus.
        /// </summary>
        PhxShutdownStatus ShutdownStatus { get; set; }

        /// <summary>
        /// Raises ReadyForShutdown. Objects with asynchronous setup should call this only after
        /// their members are loaded.
        /// </summary>
        void RaiseReadyForShutdown();

        /// <summary>
        /// Raised once the object has finished saving and can be closed.
        /// </summary>
        event EventHandler<ShutdownObjectEventArgs> ReadyForShutdown;

        /// <summary>
        /// The model's method to save its state.
        /// 
        /// In certain asynchronous cases, such as a pop-out window or dialog, the call to Task may return
        /// before all DOM objects are ready for use. This prevents initializing the object after a certain point. 
        /// Pop-out windows, dialogs, and plugins that have asynchronous creation should load their members so they are ready for
        /// the an operation that should be completed before closing due to logout, exit, workspace change, etc, before raising the 
        /// RaiseReadyForShutdown event.
        /// </summary>
        /// <returns>async awaitable Task</returns>
        Task SaveState();

        /// <summary>
        /// True when this object contains a plugin, which may need separate shutdown handling.
        /// </summary>
        bool HasPlugin { get; }

        /// <summary>
        /// Command that starts closing this object.
        /// </summary>
        ICommand CloseCommand { get; }
    }
}
