// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    using System;
    public class SerCell : ISerCell, ICloneable
    {
        public object Clone() => MemberwiseClone();

        /// <summary>
        /// The stand-in's cell holds nothing of the server's to let go of, and its settings stay: the tab keeps the
        /// cell, and a new cell view can take it over while the old view still cleans up.
        /// </summary>
        public object CleanUp() => this;

        public ISerPlaybackState CollaborativePlaybackState { get; set; }

        public CellContentType ContentType { get; set; }

        public string DataSourceID { get; set; }

        public StorageSource DataStorageSource { get; set; }

        public Guid Id { get; set; }

        public bool IsInLinkedPtzMode { get; set; }

        public bool IsInSyncGroup { get; set; }

        public bool IsMuted { get; set; }

        public TimeSpan LoopTime { get; set; }

        public string PluginID { get; set; }

        public string PluginKey { get; set; }

        public string PluginState { get; set; }

        public string PreviousDataSourceID { get; set; }

        public ISerPtzState PreviousPtzState { get; set; }

        public int PreviousPtzStatus { get; set; }

        public bool RejoinSync { get; set; }

        public bool ShowAnalyticsDrawingDataOverlay { get; set; }

        public bool ShowLatencyMeasurementTool { get; set; }

        public bool ShowSimpleMotionOverlay { get; set; }

        public ISerPlaybackState SinglePlaybackState { get; set; }

        public ISerPlaybackState SyncPlaybackState { get; set; }

        public int VideoRotation { get; set; }
    }
}
