using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>
    /// A camera (data source) to show, live or from StartTimeUtc.
    /// </summary>
    [Serializable]
    public class LaunchDataSource : LaunchContent
    {
        public string DataSourceId { get; set; }

        public TimeSpan? LoopDuration { get; set; }

        public bool IsPlaying { get; set; }

        public DateTime? StartTimeUtc { get; set; }
    }
}
