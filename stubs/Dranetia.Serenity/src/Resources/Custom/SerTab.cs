// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerTab : ISerTab, ICloneable
    {
        public uint ActiveCellIndex { get; set; }

        /// <summary>Gives the tab the video quality that its stored settings hold, when they hold one.</summary>
        public void ApplyVideoQualitySettingsToTab() => VideoQuality = StoredVideoQuality ?? VideoQuality;

        public IList<ISerCell> Cells { get; set; }

        /// <summary>A copy with its own list of copied cells, so changing the copy leaves this tab as it is.</summary>
        public object Clone()
        {
            var clone = (SerTab)MemberwiseClone();
            clone.Cells = Cells?.Select(c => (ISerCell)((ICloneable)c).Clone()).ToList();
            return clone;
        }

        public CollaborationOption CollaborationOption { get; set; }

        public LayoutType CurrentLayoutId { get; set; }

        public Guid Id { get; set; }

        public System.DateTime InvestigationCurrentTime { get; set; }

        public System.DateTime InvestigationEndTime { get; set; }

        public System.DateTime InvestigationStartTime { get; set; }

        public object KeyboardShortcut { get; set; }

        public int? MaximizedCellIndex { get; set; }

        public System.DateTime ModifiedDate { get; set; }

        public string Name { get; set; }

        /// <summary>Drops the stored settings and the data object of a deleted tab.</summary>
        public void RemoveTabSettings()
        {
            StoredVideoQuality = null;
            SerDataObject = null;
        }

        public Guid SavedID { get; set; }

        public string SelectedMonitorWallId { get; set; }

        public ISerDataObject SerDataObject { get; set; }

        public void StoreTabSettings() => StoredVideoQuality = VideoQuality;

        /// <summary>The tab's settings as StoreTabSettings took them, saved with the tab.</summary>
        public Dranetia.Phoenix.DataTypes.Video.VideoQuality? StoredVideoQuality { get; set; }

        public ISerPlaybackState SyncPlaybackState { get; set; }

        public object TabModeModelSerialized { get; set; }

        public TabType TabType { get; set; }

        public Dranetia.Phoenix.DataTypes.Video.VideoQuality VideoQuality { get; set; }

        /// <summary>The client type under which tabs are kept as data objects.</summary>
        public const string CLIENT_TYPE = "phx_tab";

        /// <summary>Reads a tab from the JSON of its data object, keeping the data object with it.</summary>
        public static ISerTab ParseDataObject(ISerDataObject serDataObject)
        {
            var tab = serDataObject?.Data.DeserializeSerDataObject<SerTab>();
            if (tab != null)
            {
                tab.SerDataObject = serDataObject;
            }

            return tab;
        }
    }
}
