using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Services.SysMonitor.Types;

namespace Dranetia.Phoenix.EventViewer.Services.SysMonitor
{
    /// <summary>
    /// Determines if a host/system information change has occurred on Dranetia system.
    /// </summary>
    internal interface ISysMonitor
    {
        /// <summary>
        /// Indicates if this object is monitoring Dranetia
        /// system availability.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Invoked if the host/system availability changes.
        /// </summary>
        event EventHandler<SystemChangedArgs> OnSystemsChanged;

        /// <summary>
        /// This is asynchronous; await it before relying on IsRunning.
        /// </summary>
        Task Start();

        /// <summary>
        /// This is asynchronous as well; await it before treating IsRunning as false.
        /// </summary>
        Task Stop();
    }
}
