// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System.Collections.Generic;
    using System;
    using Dranetia.Serenity.Interfaces;

    public interface ISerTab
    {
        uint ActiveCellIndex { get; set; }

        void ApplyVideoQualitySettingsToTab();

        IList<ISerCell> Cells { get; }

        object Clone();

        Dranetia.Serenity.Resources.Custom.CollaborationOption CollaborationOption { get; set; }

        LayoutType CurrentLayoutId { get; set; }

        Guid Id { get; set; }

        System.DateTime InvestigationCurrentTime { get; set; }

        System.DateTime InvestigationEndTime { get; set; }

        System.DateTime InvestigationStartTime { get; set; }

        object KeyboardShortcut { get; set; }

        int? MaximizedCellIndex { get; set; }

        System.DateTime ModifiedDate { get; set; }

        string Name { get; set; }

        void RemoveTabSettings();

        Guid SavedID { get; set; }

        string SelectedMonitorWallId { get; set; }

        ISerDataObject SerDataObject { get; set; }

        void StoreTabSettings();

        ISerPlaybackState SyncPlaybackState { get; set; }

        object TabModeModelSerialized { get; set; }

        TabType TabType { get; set; }

        Dranetia.Phoenix.DataTypes.Video.VideoQuality VideoQuality { get; set; }
    }
}
