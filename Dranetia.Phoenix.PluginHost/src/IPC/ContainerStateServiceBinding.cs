using Google.Protobuf;
using Grpc.Core;

namespace Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService
{
    /// <summary>
    /// Serves an <see cref="IContainerStateService"/> over gRPC (unary calls of the service
    /// "dranetia.phoenix.pluginhost.ipc.containerstate.ContainerStateService", one per interface method).
    /// </summary>
    public static class ContainerStateServiceBinding
    {
        public const string ServiceName = "dranetia.phoenix.pluginhost.ipc.containerstate.ContainerStateService";

        public static ServerServiceDefinition BindService(IContainerStateService service)
        {
            var builder = ServerServiceDefinition.CreateBuilder();
            Add(builder, nameof(service.EnableDragDrop), EnableDragDropRequest.Parser, Response.Parser, service.EnableDragDrop);
            Add(builder, nameof(service.EnableFullScreen), EnableFullScreenRequest.Parser, Response.Parser, service.EnableFullScreen);
            Add(builder, nameof(service.EnableJoystickMode), EnableJoystickModeRequest.Parser, Response.Parser, service.EnableJoystickMode);
            Add(builder, nameof(service.ExitJoystickMode), ExitJoystickModeRequest.Parser, Response.Parser, service.ExitJoystickMode);
            Add(builder, nameof(service.InitiateDataSources), InitiateDataSourcesRequest.Parser, Response.Parser, service.InitiateDataSources);
            Add(builder, nameof(service.LaunchContent), LaunchContentRequest.Parser, Response.Parser, service.LaunchContent);
            Add(builder, nameof(service.LoadDataSourceAtTime), LoadDataSourceAtTimeRequest.Parser, Response.Parser, service.LoadDataSourceAtTime);
            Add(builder, nameof(service.GetDataSourceIds), DataSourceNumber.Parser, GetDataSourceIdsResponse.Parser, service.GetDataSourceIds);
            Add(builder, nameof(service.Play), PlayRequest.Parser, Response.Parser, service.Play);
            Add(builder, nameof(service.Pause), Request.Parser, Response.Parser, service.Pause);
            Add(builder, nameof(service.UnPause), Request.Parser, Response.Parser, service.UnPause);
            Add(builder, nameof(service.Seek), SeekRequest.Parser, Response.Parser, service.Seek);
            Add(builder, nameof(service.AdjustSpeed), SpeedAdjRequest.Parser, Response.Parser, service.AdjustSpeed);
            Add(builder, nameof(service.JumpToLive), Request.Parser, Response.Parser, service.JumpToLive);
            Add(builder, nameof(service.SetJoystickLimits), SetJoystickLimitsRequest.Parser, Response.Parser, service.SetJoystickLimits);
            Add(builder, nameof(service.SetOverlayAnchor), SetOverlayAnchorRequest.Parser, Response.Parser, service.SetOverlayAnchor);
            Add(builder, nameof(service.DrawOverlay), DrawOverlayRequest.Parser, Response.Parser, service.DrawOverlay);
            Add(builder, nameof(service.UpdateOverlay), DrawOverlayRequest.Parser, Response.Parser, service.UpdateOverlay);
            Add(builder, nameof(service.RemoveOverlay), RemoveOverlayRequest.Parser, Response.Parser, service.RemoveOverlay);
            Add(builder, nameof(service.RemoveAllOverlays), Request.Parser, Response.Parser, service.RemoveAllOverlays);
            Add(builder, nameof(service.EnableVideoCellNotifications), VideoCellNotificationsRequest.Parser, Response.Parser, service.EnableVideoCellNotifications);
            Add(builder, nameof(service.EnableCameraOnScreenNotifications), CameraOnScreenNotificationRequest.Parser, Response.Parser, service.EnableCameraOnScreenNotifications);
            Add(builder, nameof(service.EnableVideoViewNotifications), VideoViewNotificationsRequest.Parser, Response.Parser, service.EnableVideoViewNotifications);
            return builder.Build();
        }

        /// <summary>The call descriptor that a plug-in's client uses for the method of that name.</summary>
        public static Method<TRequest, TResponse> Method<TRequest, TResponse>(string name, MessageParser<TRequest> requestParser, MessageParser<TResponse> responseParser)
            where TRequest : class, IMessage<TRequest>
            where TResponse : class, IMessage<TResponse>
        {
            return new Method<TRequest, TResponse>(MethodType.Unary, ServiceName, name,
                Marshallers.Create(m => m.ToByteArray(), requestParser.ParseFrom),
                Marshallers.Create(m => m.ToByteArray(), responseParser.ParseFrom));
        }

        private static void Add<TRequest, TResponse>(ServerServiceDefinition.Builder builder, string name, MessageParser<TRequest> requestParser,
            MessageParser<TResponse> responseParser, UnaryServerMethod<TRequest, TResponse> handler)
            where TRequest : class, IMessage<TRequest>
            where TResponse : class, IMessage<TResponse>
        {
            builder.AddMethod(Method(name, requestParser, responseParser), handler);
        }
    }
}
