// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerDataSource that the
// in-memory server does not hold. Properties keep what is set; calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource
    {
        public bool Enabled { get; set; }

        public ISerDataSource AudioDataSource { get; set; }

        public bool Capturing { get; set; }

        public IList<ISerDataInterface> DataInterfaces { get; set; }

        public int DeviceType { get; set; }

        public IList<ISerDataStorage> EmbeddedDataStorages { get; set; }

        public bool HasAudio { get; set; }

        public bool HasClips { get; set; }

        public int? Index { get; set; }

        public string Encoding { get; set; }

        public bool IsAggregated { get; set; }

        public bool IsAlarmActive { get; set; }

        public bool IsPTZ { get; set; }

        public ISerMember Member { get; set; }

        public bool Recorded { get; set; }

        public bool Recording { get; set; }

        public int? RetentionLimit { get; set; }

        public bool SupportsEdgeStorage { get; set; }

        public object UIData { get; set; }

        public bool IsPixelSearchEnabled { get; set; }

        public bool IsMotionDetectionConfigurable { get; set; }

        public bool IsAuthenticated { get; set; }

        public bool IdInconsistent { get; set; }

        public bool IsStreaming { get; set; }

        public int InstanceID { get; set; }

        public IList<ISerLinkedPtzInfo> LinkedPtzInfo { get; set; }

        public Uri DeviceEndpoint { get; set; }

        public string GetAudioDataSourceId() => throw Unsupported();

        /// <summary>The embedded device is the store's own device, always current.</summary>
        public Task RefreshEmbeddedDevice() => Task.CompletedTask;

        public Task<ISerAnalyticConfig> GetAnalyticConfigAsync() => throw Unsupported();

        public ISerAnalyticConfigs EmbeddedAnalyticConfigs { get; set; }

        public Task<ISerAnalyticConfigs> GetAnalyticConfigsAsync() => Task.FromResult(EmbeddedAnalyticConfigs);

        public int? PruningThreshold { get; set; }

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
