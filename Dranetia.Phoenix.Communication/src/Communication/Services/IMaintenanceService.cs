/*
 * Defines the named-pipe contract for maintenance calls. It covers checking and restarting the VNC
 * Windows service, reading and creating the VNC viewer password, reconciling extra-port settings
 * and toggling the mirror driver. It also covers reading, writing and deleting compatibility
 * settings keyed by path.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Communication.Services
{
    [ServiceContract]
    public interface IMaintenanceService
    {
        #region Service related functions

        [OperationContract]
        bool CheckIsVncServiceRunning();

        [OperationContract]
        bool RestartVncService();

        #endregion Service related functions

        #region IVncConfigurationManager Methods

        [OperationContract]
        bool IsVncPasswordSet();

        [OperationContract]
        byte[] CreateNewVncPassword();

        [OperationContract]
        byte[] GetVncPassword();

        [OperationContract]
        bool ReconcileVncExtraPortsConfiguration(string expectedExtraPortConfiguration);

		#endregion

		#region Compatibility Settings
		[OperationContract]
	    IDictionary<string, string> GetCompatibilitySettings();
	    [OperationContract]
   		bool SetCompatibilitySetting(string path, string setting);
		[OperationContract]
		bool DeleteCompatibilitySetting(string path);
		#endregion

        /// <summary>
        /// The attributes sit on the accessors rather than on the property because WCF exposes each
        /// accessor as its own operation, so clients call get and set separately.
        /// </summary>
        bool UseMirrorDriver
        {
            [OperationContract]
            get;
            [OperationContract]
            set;
        }
    }
}
