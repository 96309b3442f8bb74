// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;

    public interface ISerCell
    {
        object CleanUp();

        ISerPlaybackState CollaborativePlaybackState { get; set; }

        CellContentType ContentType { get; set; }

        string DataSourceID { get; set; }

        StorageSource DataStorageSource { get; set; }

        Guid Id { get; set; }

        bool IsInLinkedPtzMode { get; set; }

        bool IsInSyncGroup { get; set; }

        bool IsMuted { get; set; }

        TimeSpan LoopTime { get; set; }

        string PluginID { get; set; }

        string PluginKey { get; set; }

        string PluginState { get; set; }

        string PreviousDataSourceID { get; set; }

        ISerPtzState PreviousPtzState { get; set; }

        int PreviousPtzStatus { get; set; }

        bool RejoinSync { get; set; }

        bool ShowAnalyticsDrawingDataOverlay { get; set; }

        bool ShowLatencyMeasurementTool { get; set; }

        bool ShowSimpleMotionOverlay { get; set; }

        ISerPlaybackState SinglePlaybackState { get; set; }

        ISerPlaybackState SyncPlaybackState { get; set; }

        int VideoRotation { get; set; }
    }
}
