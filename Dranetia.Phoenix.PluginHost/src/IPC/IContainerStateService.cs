using System.Threading.Tasks;
using Grpc.Core;

namespace Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService
{
    /// <summary>The calls a plug-in makes on the cell that holds it (messages in container_state_service.proto).</summary>
    public interface IContainerStateService
    {
        Task<Response> EnableDragDrop(EnableDragDropRequest request, ServerCallContext context);
        Task<Response> EnableFullScreen(EnableFullScreenRequest request, ServerCallContext context);
        Task<Response> EnableJoystickMode(EnableJoystickModeRequest request, ServerCallContext context);
        Task<Response> ExitJoystickMode(ExitJoystickModeRequest request, ServerCallContext context);
        Task<Response> InitiateDataSources(InitiateDataSourcesRequest request, ServerCallContext context);
        Task<Response> LaunchContent(LaunchContentRequest request, ServerCallContext context);
        Task<Response> LoadDataSourceAtTime(LoadDataSourceAtTimeRequest request, ServerCallContext context);
        Task<GetDataSourceIdsResponse> GetDataSourceIds(DataSourceNumber request, ServerCallContext context);
        Task<Response> Play(PlayRequest request, ServerCallContext context);
        Task<Response> Pause(Request request, ServerCallContext context);
        Task<Response> UnPause(Request request, ServerCallContext context);
        Task<Response> Seek(SeekRequest request, ServerCallContext context);
        Task<Response> AdjustSpeed(SpeedAdjRequest request, ServerCallContext context);
        Task<Response> JumpToLive(Request request, ServerCallContext context);
        Task<Response> SetJoystickLimits(SetJoystickLimitsRequest request, ServerCallContext context);
        Task<Response> SetOverlayAnchor(SetOverlayAnchorRequest request, ServerCallContext context);
        Task<Response> DrawOverlay(DrawOverlayRequest request, ServerCallContext context);
        Task<Response> UpdateOverlay(DrawOverlayRequest request, ServerCallContext context);
        Task<Response> RemoveOverlay(RemoveOverlayRequest request, ServerCallContext context);
        Task<Response> RemoveAllOverlays(Request request, ServerCallContext context);
        Task<Response> EnableVideoCellNotifications(VideoCellNotificationsRequest request, ServerCallContext context);
        Task<Response> EnableCameraOnScreenNotifications(CameraOnScreenNotificationRequest request, ServerCallContext context);
        Task<Response> EnableVideoViewNotifications(VideoViewNotificationsRequest request, ServerCallContext context);
    }
}
