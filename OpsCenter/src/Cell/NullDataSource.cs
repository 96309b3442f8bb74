/*
 * Stands in for a data source where there is none. It satisfies ISerDataSource and
 * IModifiableResource with fixed answers: identity values such as ID, DeviceId, IP and Member are
 * null, capability flags are false, and each asynchronous member returns an already completed
 * task, so awaiting it never waits. Queries complete with null or with a fresh empty collection,
 * and save and delete report false. The only state is the system id given at construction, two
 * lists exposed as properties, and plain auto-properties that keep whatever a caller assigns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Serenity.Interfaces;
                       
namespace Dranetia.Phoenix.UI.Cell
{
    public class NullDataSource : ISerDataSource, IModifiableResource
    {
        /// <summary>
        /// Starts true, unlike the other flags; no member of this class reads it.
        /// </summary>
        public bool Enabled { get; set; } = true;
        string _systemId;
        /// <summary>
        /// Created once per instance and returned as-is by DataInterfaces, so items a caller adds
        /// stay on this object; no method here fills or reads it.
        /// </summary>
        List<ISerDataInterface> _dataInterfaces = new List<ISerDataInterface>();
        /// <summary>
        /// Exposed through DeviceInfo and reports an undefined device type and pipeline.
        /// </summary>
        IStreamingDeviceInfo _deviceInfo = new NullDeviceInfo();
        /// <summary>
        /// Returned by EmbeddedDataStorages, but the storage getters below build new empty lists,
        /// so anything added here never appears in their results.
        /// </summary>
        List<ISerDataStorage> _dataStorages = new List<ISerDataStorage>();

        /// <summary>
        /// systemId defaults to null and is only echoed back by SystemId; no other member uses it.
        /// </summary>
        public NullDataSource(string systemId = null)
        {
            _systemId = systemId;
        }

        // ISerDataSource Members
        public ISerDataSource AudioDataSource => null;
        public bool CanDelete => false;
        public bool CanEdit => false;
        public bool Capturing { get; set; }
        public IList<ISerDataInterface> DataInterfaces => _dataInterfaces;
        public DataSourceType DataSourceType => DataSourceType.Undefined;
        public string DeviceId => null;
        public IStreamingDeviceInfo DeviceInfo => _deviceInfo;
        /// <summary>
        /// Casts the same Undefined value that NullDeviceInfo reports, so DeviceType and
        /// DeviceInfo.DeviceType agree.
        /// </summary>
        public int DeviceType => (int)StreamingDeviceType.Undefined;
        public IList<ISerDataStorage> EmbeddedDataStorages => _dataStorages;
        public ISerDevice EmbeddedDevice => null;
        public ISerPtzController EmbeddedPtzController => null;
        public bool HasAudio => false;
        public bool HasClips => false;
        public string ID => null;
        public int? Index { get; set; }
        public string IP => null;
        public string Encoding => null;
        public bool IsAggregated => false;
        public bool IsAlarmActive => false;
        public bool IsOnline { get => false; }
        public bool IsPTZ { get => false; }
        /// <summary>
        /// Holds whatever a caller assigns; SnapShot below never produces an image, so this stays
        /// null unless it is set from outside.
        /// </summary>
        public BitmapImage LastSnapShot { get; set; }
        public bool Live { get; set; }
        public ISerMember Member => null;
        public string Name { get; set; }
        public int? Number { get; set; }
        public bool Recorded { get; set; }
        public bool Recording { get; set; }
        public int? RetentionLimit { get; set; }
        public string SystemName { get; set; }
        public string State { get; set; }
        public bool SupportsEdgeStorage => false;
        public string SystemId => _systemId;
        public object UIData { get; set; }

        public bool IsPixelSearchEnabled => false;
        public bool IsMotionDetectionConfigurable => false;

        /// <summary>
        /// Ignores the grid size, time range and zones and completes with null, in line with
        /// IsPixelSearchEnabled being false.
        /// </summary>
        public Task<ISerPixelSearch> CreateNewPixelSearch(int rows, int columns, System.DateTime startTime, System.DateTime endTime, IEnumerable<System.Windows.Int32Rect> zones)
        {
            return Task.FromResult<ISerPixelSearch>(null);
        }

        /// <summary>
        /// True, unlike the other status flags, which are false.
        /// </summary>
        public bool IsAuthenticated => true;
        public bool IdInconsistent => false;
        /// <summary>
        /// The setter discards the value, so IsStreaming still reads false after any assignment.
        /// </summary>
        public bool IsStreaming { get => false; set { } }
        /// <summary>
        /// A fixed -1, because the property is a non-nullable int and cannot be null.
        /// </summary>
        public int InstanceID => -1;
        public IList<ISerLinkedPtzInfo> LinkedPtzInfo { get; set; }
        public System.Uri DeviceEndpoint { get; set; }
        
        public bool HasPtzController => false;

        public bool CanSnapShot()
        {
            return false;
        }

        /// <summary>
        /// Removes nothing and completes with false, in line with CanDelete.
        /// </summary>
        public Task<bool> DeleteAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Each call allocates a new empty list that is independent of _dataStorages.
        /// </summary>
        public Task<IList<ISerDataStorage>> GetAllDataStoragesAsync(bool forceRefresh)
        {
            return Task.FromResult<IList<ISerDataStorage>>(new List<ISerDataStorage>());
        }

        public Task<ISerDataSource> GetAudioDataSourceAsync()
        {
            return Task.FromResult<ISerDataSource>(null);
        }

        public string GetAudioDataSourceId()
        {
            return null;
        }

        /// <summary>
        /// Ignores the clip type, time range, query parameters and edge flag and completes with an
        /// empty list, in line with HasClips being false.
        /// </summary>
        public Task<IList<ISerClip>> GetClipsAsync(ClipType type, System.DateTime? startTimeUtc, System.DateTime? endTimeUtc, IDictionary<string, string> queryParams = null, bool edge = false)
        {
            return Task.FromResult<IList<ISerClip>>(new List<ISerClip>());
        }

        public Task<IList<ISerDataSession>> GetDataSessionsAsync()
        {
            return Task.FromResult<IList<ISerDataSession>>(new List<ISerDataSession>());
        }

        public Task<IList<ISerDataStorage>> GetDataStoragesAsync(bool forceRefresh)
        {
            return Task.FromResult<IList<ISerDataStorage>>(new List<ISerDataStorage>());
        }

        public Task<ISerDevice> GetDevice()
        {
            return Task.FromResult<ISerDevice>(null);
        }

        public Task<ISerMember> GetMember()
        {
            return Task.FromResult<ISerMember>(null);
        }

        public Task<ISerMultiview> GetMultiviewAsync()
        {
            return Task.FromResult<ISerMultiview>(null);
        }

        public Task<ISerPtzController> GetPtzControllerFromCache()
        {
            return Task.FromResult<ISerPtzController>(null);
        }

        public Task<ISerPtzController> GetPtzControllerFromServer()
        {
            return Task.FromResult<ISerPtzController>(null);
        }

        public Task<IList<ISerTag>> GetTags()
        {
            return Task.FromResult<IList<ISerTag>>(new List<ISerTag>());
        }

        /// <summary>
        /// Empty body: there is no alarm state to refresh, and IsAlarmActive stays false.
        /// </summary>
        public void RefreshAlarmStatus()
        {
        }

        public Task RefreshDataInterfaces()
        {
            return Task.CompletedTask;
        }

        public Task RefreshEmbeddedDevice()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Persists nothing and completes with false, in line with CanEdit.
        /// </summary>
        public Task<bool> SaveAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The width is ignored, and the task completes with no image.
        /// </summary>
        public Task<BitmapImage> SnapShot(int width)
        {
            return Task.FromResult<BitmapImage>(null);
        }

        public Task<ISerConfigMotion> GetConfigMotionAsync()
        {
            return Task.FromResult<ISerConfigMotion>(null);
        }

        public Task<ISerAnalyticConfig> GetAnalyticConfigAsync()
        {
            return Task.FromResult<ISerAnalyticConfig>(null);
        }

        /// <summary>
        /// Unlike the other list getters, this completes with null rather than an empty list.
        /// </summary>
        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync()
        {
            return Task.FromResult<List<ISerAnalyticSession>>(null);
        }

        public ISerAnalyticConfigs EmbeddedAnalyticConfigs => null;

        public Task<ISerAnalyticConfigs> GetAnalyticConfigsAsync() => Task.FromResult<ISerAnalyticConfigs>(null);

        public int? PruningThreshold { get; set; }

        /// <summary>
        /// Completes at once and checks nothing; HasPtzController is false.
        /// </summary>
        public Task EnsurePtzCapabilitiesAreAccurate()
        {
            return Task.CompletedTask;
        }

        public Task<ISerConfigPtz> GetConfigPtzAsync()
        {
            return Task.FromResult<ISerConfigPtz>(null);
        }

        public Task<ISerConfigSmartCompression> GetConfigSmartCompressionAsync()
        {
            return Task.FromResult<ISerConfigSmartCompression>(null);
        }

        /// <summary>
        /// FromResult infers the list type here, so the task holds an empty List rather than null.
        /// </summary>
        public Task<List<ISerConfigVideoEncoding>> GetConfigVideoEncodingsAsync()
        {
            return Task.FromResult(new List<ISerConfigVideoEncoding>());
        }

        /// <summary>
        /// Completes with null, so there are no video relations to follow.
        /// </summary>
        public Task<Dranetia.Serenity.Resources.SerResourceRels> GetVideoRels()
        {
            return Task.FromResult<Dranetia.Serenity.Resources.SerResourceRels>(null);
        }
    }
}
