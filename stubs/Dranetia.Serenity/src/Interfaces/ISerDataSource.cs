// Stand-in for the video server's client SDK (Dranetia.Serenity): a camera or other data source of a system.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Resources;

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public interface ISerDataSource
    {

        bool Enabled { get; set; }
        ISerDataSource AudioDataSource { get; }
        bool CanDelete { get; }
        bool CanEdit { get; }
        bool Capturing { get; set; }
        IList<ISerDataInterface> DataInterfaces { get; }
        DataSourceType DataSourceType { get; }
        string DeviceId { get; }
        int DeviceType { get; }
        IList<ISerDataStorage> EmbeddedDataStorages { get; }
        ISerDevice EmbeddedDevice { get; }
        ISerPtzController EmbeddedPtzController { get; }
        bool HasAudio { get; }
        bool HasClips { get; }
        string ID { get; }
        int? Index { get; set; }
        string IP { get; }
        string Encoding { get; }
        bool IsAggregated { get; }
        bool IsAlarmActive { get; }
        bool IsOnline { get; }
        bool IsPTZ { get; }
        BitmapImage LastSnapShot { get; set; }
        bool Live { get; set; }
        ISerMember Member { get; }
        string Name { get; set; }
        int? Number { get; set; }
        bool Recorded { get; set; }
        bool Recording { get; set; }
        int? RetentionLimit { get; set; }
        string SystemName { get; set; }
        string State { get; set; }
        bool SupportsEdgeStorage { get; }
        string SystemId { get; }
        object UIData { get; set; }
        bool IsPixelSearchEnabled { get; }
        bool IsMotionDetectionConfigurable { get; }
        Task<ISerPixelSearch> CreateNewPixelSearch(int rows, int columns, DateTime startTime, DateTime endTime, IEnumerable<Int32Rect> zones);
        bool IsAuthenticated { get; }
        bool IdInconsistent { get; }
        bool IsStreaming { get; set; }
        int InstanceID { get; }
        IList<ISerLinkedPtzInfo> LinkedPtzInfo { get; set; }
        Uri DeviceEndpoint { get; set; }
        bool HasPtzController { get; }
        bool CanSnapShot();
        Task<bool> DeleteAsync();
        Task<IList<ISerDataStorage>> GetAllDataStoragesAsync(bool forceRefresh = default);
        Task<ISerDataSource> GetAudioDataSourceAsync();
        string GetAudioDataSourceId();
        Task<IList<ISerClip>> GetClipsAsync(ClipType type, DateTime? startTimeUtc, DateTime? endTimeUtc, IDictionary<string, string> queryParams = null, bool edge = false);
        Task<IList<ISerDataSession>> GetDataSessionsAsync();
        Task<IList<ISerDataStorage>> GetDataStoragesAsync(bool forceRefresh);
        Task<ISerDevice> GetDevice();
        Task<ISerMember> GetMember();
        Task<ISerMultiview> GetMultiviewAsync();
        Task<ISerPtzController> GetPtzControllerFromCache();
        Task<ISerPtzController> GetPtzControllerFromServer();
        Task<IList<ISerTag>> GetTags();
        void RefreshAlarmStatus();
        Task RefreshDataInterfaces();
        Task RefreshEmbeddedDevice();
        Task<bool> SaveAsync();
        Task<BitmapImage> SnapShot(int width);
        Task<ISerConfigMotion> GetConfigMotionAsync();
        Task<ISerAnalyticConfig> GetAnalyticConfigAsync();
        Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync();

        Dranetia.Phoenix.Interfaces.Devices.IStreamingDeviceInfo DeviceInfo { get; }

        ISerAnalyticConfigs EmbeddedAnalyticConfigs { get; }

        Task EnsurePtzCapabilitiesAreAccurate();

        Task<ISerConfigPtz> GetConfigPtzAsync();

        Task<ISerConfigSmartCompression> GetConfigSmartCompressionAsync();

        Task<List<ISerConfigVideoEncoding>> GetConfigVideoEncodingsAsync();

        Task<SerResourceRels> GetVideoRels();

        int? PruningThreshold { get; set; }

        Task<ISerAnalyticConfigs> GetAnalyticConfigsAsync();
    }
}
