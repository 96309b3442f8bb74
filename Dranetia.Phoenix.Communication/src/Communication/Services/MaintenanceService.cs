/*
 * Implements the maintenance contract by forwarding each call to one of three helpers. A Windows
 * service manager handles the TightVNC service, a VNC configuration manager handles passwords,
 * ports and the mirror driver, and a compatibility registry settings manager handles compatibility
 * settings. The class holds no state beyond these injected helpers, so each operation is a single
 * delegated call. The exceptions are password creation, which generates the password here before
 * handing it over, and password retrieval, which logs what it got.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web.Security;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Communication.Services
{
    public class MaintenanceService : IMaintenanceService
    {
        private const string TIGHTVNC_SERVICE_NAME = "TightVNC Server";
        private const string NTP_SERVICE_NAME = "NTP";
        private readonly IServiceManager _serviceManager;
        private readonly IVncConfigurationManager _vncConfigurationManager;
		private readonly CompatibilityRegistrySettingsManager _compatibilityRegistrySettingsManager;

        /// <summary>
        /// The parameterless constructor builds the concrete helpers; hosting by type, as
        /// MasterService does, needs this constructor, while the other constructor accepts any
        /// implementations.
        /// </summary>
        public MaintenanceService()
            : this(new WindowsServiceManager(),
                       new VncConfigurationManager(new RegistryUtils(), new WindowsServiceManager()), new CompatibilityRegistrySettingsManager(new RegistryUtils(), new Dranetia.Phoenix.Common.Logging.Logger()))
        {
        }

        public MaintenanceService(
            IServiceManager serviceManager,
            IVncConfigurationManager vncConfigurationManager,
			CompatibilityRegistrySettingsManager compatibilityRegistrySettingsManager)
        {
            _serviceManager = serviceManager;
            _vncConfigurationManager = vncConfigurationManager;
			_compatibilityRegistrySettingsManager = compatibilityRegistrySettingsManager;
        }

        public bool CheckIsVncServiceRunning()
        {
            return CheckIsServiceRunning(TIGHTVNC_SERVICE_NAME);
        }
        
        public bool RestartVncService()
        {
            return RestartService(TIGHTVNC_SERVICE_NAME);
        }

        #region IVncConfigurationManager methods

        public bool IsVncPasswordSet()
        {
            return _vncConfigurationManager.IsViewerPasswordSet();
        }

        public byte[] CreateNewVncPassword()
        {
            // Produces an 8-character password containing at least 4 non-alphanumeric characters;
            // the manager stores it and returns bytes, which go back to the caller unchanged.
            string newPassword = Membership.GeneratePassword(8, 4);
            byte[] bytes = _vncConfigurationManager.SetClientPassword(newPassword);
            Log.Debug("Created new VNC viewer password.");
            return bytes;
        }

        public byte[] GetVncPassword()
        {
            byte[] passwordBytes = _vncConfigurationManager.GetClientPassword();
            // A null or zero-length result is still returned as is; it only changes which message
            // is logged.
            if (passwordBytes == null || passwordBytes.Length == 0)
            {
                Log.Warn("Empty password retrieved.");
            }
            else
            {
                Log.DebugFormat(
                    "Retrieved encrypted password of {0} bytes.",
                    passwordBytes.Length);
            }

            return passwordBytes;
        }

        public bool ReconcileVncExtraPortsConfiguration(string expectedExtraPortConfiguration)
        {
            return _vncConfigurationManager.ReconcileExtraPortsConfiguration(expectedExtraPortConfiguration);
        }
        #endregion

        #region UseMirrorDriver
        public bool UseMirrorDriver
        {
            // Reads and writes pass straight through, so the value lives in the configuration
            // manager, not here.
            get { return _vncConfigurationManager.UseMirrorDriver; }
            set { _vncConfigurationManager.UseMirrorDriver = value; }
        }
        #endregion

        #region Services methods

        private bool CheckIsServiceRunning(string serviceName)
        {
            // TimeSpan.MinValue is the only time value these overloads ever receive from the
            // public operations.
            return CheckIsServiceRunning(serviceName, TimeSpan.MinValue);
        }

        private bool CheckIsServiceRunning(string serviceName, TimeSpan timeToStart)
        {
            return _serviceManager.CheckIsRunning(serviceName, timeToStart);
        }

        private bool RestartService(string serviceName)
        {
            return RestartService(serviceName, TimeSpan.MinValue);
        }

        private bool RestartService(string serviceName, TimeSpan delayBetweenStopAndStart)
        {
            // Every restart passes a fixed one-minute span as the second argument, alongside the
            // caller's delay.
            return _serviceManager.Restart(serviceName, TimeSpan.FromMinutes(1), delayBetweenStopAndStart);
        }

        #endregion

		#region Compatibility Settings

	    public IDictionary<string, string> GetCompatibilitySettings()
	    {
		    // The compatibility operations return whatever the registry settings manager returns,
		    // including its success flags.
		    return _compatibilityRegistrySettingsManager.GetCompatibilitySettings();
	    }

	    public bool SetCompatibilitySetting(string path, string setting)
	    {
		    return _compatibilityRegistrySettingsManager.SetCompatibilitySetting(path, setting);
	    }

	    public bool DeleteCompatibilitySetting(string path)
	    {
		    return _compatibilityRegistrySettingsManager.DeleteCompatibilitySetting(path);
	    }

		#endregion
	}
}
