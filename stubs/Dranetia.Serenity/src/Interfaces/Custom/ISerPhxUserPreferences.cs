// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System.Collections.Generic;

    public interface ISerPhxUserPreferences : System.ComponentModel.INotifyPropertyChanged
    {
        ActiveTabIsFullOptions ActiveTabIsFullOption { get; }

        object AlertSortType { get; }

        AutoPlayAudioOptions AutoPlayAudioOption { get; }

        bool AutoSaveSnapshots { get; }

        bool AutoStartAudio { get; }

        bool CollapseSpaceBetweenCells { get; }

        List<string> DisabledWarningMessageKeys { get; set; }

        string InitialImmersiveCellLayout { get; }

        bool IsAutomaticPTZModeEnabled { get; }

        bool IsFeedbackOverlayEnabled { get; }

        bool IsHighlightSelectedCameraEnabled { get; }

        bool IsMissionControlDockable { get; }

        bool IsScrollToSelectedCameraEnabled { get; }

        bool KeepOpenWindows { get; set; }

        PlacingMultipleCamerasOptions PlacingMultipleCamerasOption { get; }

        Dranetia.Phoenix.Common.Constants.PrimeDockPosition PrimeDockPosition { get; set; }

        bool ShowImmersivePositionIndicator { get; }

        bool ShowOverlayOnSnapshots { get; }

        bool ShowSourceNames { get; set; }

        bool ShowThumbnailsInInfoPanels { get; set; }

        bool ShowTimeInWindow { get; set; }

        bool ShowTimelineTimestamp { get; }

        bool ShowTopOverlayBar { get; }

        Dranetia.Phoenix.Interfaces.Overlays.SnapshotFileFormat SnapshotFileFormat { get; }

        string SnapshotFolderPath { get; set; }

        Dranetia.Phoenix.DataTypes.Enum.SourceDoubleClickOptions SourceDoubleClickOption { get; }

        bool UseLiveLabelForTimestamp { get; }

        Dranetia.Phoenix.DataTypes.Video.VideoAspectRatioMode VideoAspectRatioOption { get; }

        WANStreamingOptions WANStreamingOption { get; }

        bool IsDetailsExpanded { get; set; }

        bool IsLinkedDataSourcesExpanded { get; set; }

        bool IsTagsExpanded { get; set; }

        bool IsWatchedExpanded { get; set; }
    }
}
