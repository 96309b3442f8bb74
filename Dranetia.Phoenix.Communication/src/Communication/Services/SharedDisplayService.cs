/*
 * Exposes shared display control over WCF as one long-lived object that delegates to a process
 * manager, which starts, stops and reports on a monitored process. Starting is refused unless the
 * configuration says shared display mode is on.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.ServiceModel;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;

namespace Communication.Services
{
    /// <summary>
    /// A single instance handles every call, which is what lets MasterService host an already-built
    /// object instead of a type.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SharedDisplayService : ISharedDisplayService
    {
        private readonly IPhoenixProcessManager _phoenixProcessManager;

        /// <summary>
        /// Builds the default process manager from a process monitor, whose action scheduler wraps
        /// the given scheduler with a ten-second span, and the workstation data repository.
        /// </summary>
        public SharedDisplayService(IScheduler scheduler) : this(new PhoenixProcessManager(new ProcessMonitor(new ActionScheduler(scheduler, TimeSpan.FromSeconds(10))), new WorkstationDataRepository()))
        {

        }

        public SharedDisplayService(IPhoenixProcessManager phoenixProcessmanager)
        {
            if (phoenixProcessmanager == null)
            {
                throw new ArgumentNullException();
            }

            _phoenixProcessManager = phoenixProcessmanager;
        }

        public bool IsConfiguredForSharedDisplay()
        {
            return _phoenixProcessManager.IsConfigSharedDisplayMode();
        }

        public bool StartSharedDisplayMode()
        {

            bool IsItStarted = false;
            // When shared display is not configured, the result stays false and the process is
            // never started.
            if (_phoenixProcessManager.IsConfigSharedDisplayMode())
            {
                IsItStarted = _phoenixProcessManager.StartProcess();
            }
            
            Log.Debug((IsItStarted ? "Starting" : "Not starting") + " shared display service.");
		        
            return IsItStarted;
        }

        public bool IsSharedDisplayModeRunning()
        {
	        bool bRunning = _phoenixProcessManager.IsProcessBeingMonitored();
	        Log.Info($"Service is running: {bRunning}");
	        return bRunning;
        }

        public bool StopSharedDisplayMode()
        {
			Log.Info("Stop Shared Display Mode");
	        return _phoenixProcessManager.StopProcess();
        }
    }
}
