// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerDevice
    {
        bool CanEdit { get; }

        bool Commissioned { get; }

        Task<bool> DeleteAsync();

        Task<bool> DeleteDeviceAsync();

        DeviceInitializationStatusReason? DeviceInitializationStatusReason { get; }

        DeviceType DeviceType { get; }

        System.DateTime Discovered { get; }

        string DriverData { get; }

        string DriverType { get; set; }

        System.Collections.Generic.IList<ISerAccessPoint> EmbeddedAccessPoints { get; }

        System.Collections.Generic.IList<ISerAlarmInput> EmbeddedAlarmInputs { get; }

        System.Collections.Generic.IList<ISerDataSource> EmbeddedDataSources { get; }

        ISerLicense EmbeddedLicense { get; }

        System.Collections.Generic.IList<ISerRelayOutput> EmbeddedRelayOutputs { get; }

        Task<IList<ISerAccessPoint>> GetAccessPointsAsync();

        Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId);

        Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string dataSourceId = default);

        Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync();

        Task<IList<ISerDeviceAssignment>> GetAssignmentsAsync(bool shouldIncludeEmbeddedDevice);

        Task<ISerConfig> GetConfigAsync();

        Task<ISerConfigVxStorage> GetConfigVxStorageAsync();

        Task<IList<ISerDataSource>> GetDataSourcesAsync(Dictionary<string, string> arg0 = default);

        Task<ISerDataStorage> GetDataStorageAsync();

        Task<List<ISerMonitor>> GetMonitorsAsync(string monitorId = null, bool forceRefresh = false);

        Task<ISerAlarmInputs> GetSerAlarmInputsAsync();

        Task<ISerConfigAnalytic> GetSerAnalyticConfigAsync();

        Task<ISerDiagnostic> GetSerDiagnostic();

        Task<ISerLogs> GetSerLogs();

        Task<ISerRelayOutputs> GetSerRelayOutputsAsync(bool arg0 = default);

        Task<ISerConfigThermalEtd> GetSerThermalEtdConfigAsync();

        bool HasConfigPermission { get; }

        bool HasDeletePermission { get; }

        bool HasManageAnalyticSessionsPermission { get; }

        bool HasRebootPermission { get; }

        bool HasSoftwareUpdatePermission { get; }

        string Hostname { get; set; }

        string Id { get; }

        string Ip { get; set; }

        System.Collections.Generic.IList<string> LicensableFeatures { get; }

        System.Collections.Generic.IList<string> LicensedFeatures { get; }

        string MacAddress { get; }

        string Name { get; set; }

        string Password { get; set; }

        int Port { get; set; }

        Task RebootAsync();

        Task RefreshAsync();

        /// <summary>Hands this device's configuration over to the device with the given id.</summary>
        Task Replace(string newDeviceId);

        Task<bool> SaveAsync();

        string Serial { get; }

        string State { get; }

        List<DeviceStatus> Status { get; }

        string SystemId { get; }

        Task<bool> UpdateSoftware(string fileId);

        string Username { get; set; }

        string Vendor { get; }

        string Version { get; set; }

        string WebAppUrl { get; }

        bool Enabled { get; }

        string Model { get; }
    }
}
