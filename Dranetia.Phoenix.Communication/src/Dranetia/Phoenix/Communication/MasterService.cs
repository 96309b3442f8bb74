/*
 * Hosts the two named-pipe services and watches the resource usage of a set of processes. Start
 * opens the maintenance host, then the shared display host, starting shared display mode in the
 * background when configured, and then begins memory monitoring. Stop closes both hosts and the
 * monitor. The client factories also read the endpoint constants defined here, so server and
 * clients use the same addresses.
 */
using System;
using System.Reactive.Concurrency;
using System.ServiceModel;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Communication
{
    internal class MasterService
    {
        #region Fields

        /// <summary>
        /// Non-null means Start has run and Stop has not; Stop uses it to decide whether there is
        /// anything to tear down.
        /// </summary>
        private ServiceHost _serviceHost;

        // MaintenanceService Pipe Configuration
        private static readonly Uri _namedPipeEndPoint = new Uri("net.pipe://localhost/dranetia");
        internal const string MAINTENANCE_SERVICE_PIPE_NAME = "OpsMaintenance";
        internal static readonly EndpointAddress MaintenanceServiceEndPoint =
            new EndpointAddress($"{_namedPipeEndPoint}/{MAINTENANCE_SERVICE_PIPE_NAME}");

        // SharedDisplayService Pipe Configuration
        private ServiceHost _sharedDisplayServiceHost;
        /// <summary>
        /// Created once per MasterService and reused across Start and Stop, so a restart hosts the
        /// same object and its process manager.
        /// </summary>
        private readonly SharedDisplayService _sharedDisplayService = new SharedDisplayService(new NewBackgroundThreadScheduler("SharedDisplayService"));
        private static readonly Uri _sharedDisplayNamedPipeEndPoint = new Uri("net.pipe://localhost/dranetia/shared");
        internal const string SHARED_DISPLAY_SERVICE_PIPE_NAME = "SharedDisplay";
        internal static readonly EndpointAddress SharedDisplayServiceEndPoint =
            new EndpointAddress($"{_sharedDisplayNamedPipeEndPoint}/{SHARED_DISPLAY_SERVICE_PIPE_NAME}");

        private ResourceUsageMonitor _memoryUsageWatcher;

        #endregion Fields

        #region Internal Methods

        internal void Start()
        {
            // A second Start tears down the existing hosts first rather than opening duplicate
            // listeners on the same pipes.
            if (_serviceHost != null)
            {
                Log.Warn("Service was asked to start but is already running.");
                Stop();
            }

            Log.Info("Service starting.");
            // Hosted by type, so WCF constructs MaintenanceService through its parameterless
            // constructor.
            _serviceHost = new ServiceHost(typeof(MaintenanceService), _namedPipeEndPoint);
            _serviceHost.AddServiceEndpoint(typeof(IMaintenanceService), new NetNamedPipeBinding(), MAINTENANCE_SERVICE_PIPE_NAME);
            _serviceHost.Open();

            // Failures here are logged and swallowed, so the maintenance service and memory
            // monitoring keep running without shared display.
            try
            {
				_sharedDisplayServiceHost = new ServiceHost(_sharedDisplayService, _sharedDisplayNamedPipeEndPoint);
				_sharedDisplayServiceHost.AddServiceEndpoint(typeof(ISharedDisplayService), new NetNamedPipeBinding(), SHARED_DISPLAY_SERVICE_PIPE_NAME);
				_sharedDisplayServiceHost.Open();

				if (_sharedDisplayService.IsConfiguredForSharedDisplay())
				{
					Log.Debug("Configured for Shared Display.");

					//Calling in own thread so that the shared display service can return.
					Task.Run(() => _sharedDisplayService.StartSharedDisplayMode());
				}
				else
				{
					Log.Debug("Not Configured for Shared Display");
				}
			}
			catch (Exception e)
			{
				Log.Error("Error creating the Shared Display Service", e);
			}

            WatchMemoryUsage();

            Log.Info("Service started.");
        }

        internal void Stop()
        {
            if (null != _serviceHost)
            {
                Log.Info("Service is stopping.");

                _serviceHost.Close();
                _serviceHost = null;

                _sharedDisplayServiceHost?.Close();
                _sharedDisplayServiceHost = null;

                _memoryUsageWatcher.Dispose();
                _memoryUsageWatcher = null;
            }

            // Logging is shut down on every call, even when nothing was running.
            Log.Stop();
        }
        #endregion

        #region Private Methods
        private void WatchMemoryUsage()
        {
            // This guard keeps a repeat call from replacing a live monitor.
            if (null != _memoryUsageWatcher)
            {
                // Already watching resource usage.
                return;
            }

            _memoryUsageWatcher = new ResourceUsageMonitor();

            _memoryUsageWatcher.MonitorProcess(
                "tvnserver",
                "OpsCenter",
                "Dranetia.Phoenix.Communication",
                "CfgMgr",                               // Configuration Manager
                "Sys",                                  // System
                "Dbg",                                  // Debugger
                "vx_player",
                "vx_decoder");
        }
        #endregion Private Methods
    }
}
