/*
 * Gives the cell context menus the cell's PTZ status, playback state, rotation, overlay toggles,
 * stream error, sync-group state and owning view models. It also offers calls to rotate the video,
 * open the call-up dialog and hand over exceptions. Because it extends INotifyPropertyChanged,
 * menus can bind to or observe these properties.
 */
using System.ComponentModel;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// The bridge from the cell context menus into the cell-specific logic.
    /// </summary>
    public interface ICellContextMenuHelper : INotifyPropertyChanged
    {
        void ExceptionCellNotificationConverter(System.Exception ex);

        CameraPtzStatus GetStatus();

        ISerPlaybackState GetPlaybackState();

        void SetRotate(VideoRotation rotation);

        void ShowCellCallUpDialog(CallUpDialogMode mode);
        /// <summary>
        /// The Show… flags are settable, unlike the read-only state properties, so a menu can
        /// switch overlays directly.
        /// </summary>
        bool ShowVideoStatsOverlay { get; set; }
        bool IsImmersive { get; }
        VideoRotation VideoRotation { get; }
        bool ShowSimpleMotionOverlay { get; set; }
        bool ShowAnalyticsDrawingDataOverlay { get; set; }
        bool ShowLatencyMeasurementTool { get; set; }
        StreamError StreamError { get; }
        VideoCellViewModelBase VideoCellViewModel { get; }
        ICellParentTabViewModel ParentTabViewModel { get; }
        TabType ParentTabType { get; }
        bool IsPixelSearchEnabled { get; }

        /// <summary>
        /// indicates this cells synchronized playback / preview feature
        /// </summary>
        bool IsInSyncGroup { get; }
    }
}
