using System.ComponentModel;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// A cell that plays recorded video: its playback managers (own and sync group), the source it
    /// shows and its overlays (see <see cref="VideoCellViewModelBase"/>).
    /// </summary>
    public interface ICanDoPlayback : INotifyPropertyChanged
    {
        bool IsPlaybackMode();
        IPlaybackManager PlaybackManager { get; }
        IPlaybackManager GetCurrentPlaybackManager();
        ISyncPlaybackManager SyncPlaybackManager { get; }
        void ToggleSyncPlaybackGroup();
        IDataSourceViewModel DataSourceViewModel { get; }
        string DataSourceID { get; }
        ITucsonController TucsonController { get; }
        bool WantsJoystickOrKeyboardInput { get; }
        bool PlaybackPermission { get; }
        VideoAspectRatioMode VideoAspectRatio { get; }
        bool ShowSimpleMotionOverlay { get; set; }
        bool ShowAnalyticsDrawingDataOverlay { get; set; }
        bool ShowVideoStatsOverlay { get; set; }
        void ToggleStatsViewVisibility();
        void RefreshClips();
        bool GetStreamingState();
        IStreamErrorMessage StreamErrorMessage { get; }
        ISerPlaybackState CollaborativePlaybackState { get; set; }
        void OnBlockedForRebufferingChanged();
        int BufferingPercent { get; }
        bool IsMaster { get; }
        Dranetia.Phoenix.Interfaces.Devices.PipelineType StreamType { get; }
        System.IDisposable StartStickyLoading();
        void SetVideoPermissionNotification(Dranetia.Phoenix.Common.Constants.VcrMode vcrMode);
        bool OnPerformingUserPlaybackAction(UserPlaybackAction action);
    }
}
