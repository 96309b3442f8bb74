using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Google.Protobuf;
using Grpc.Core;
using Dranetia.Phoenix.PluginHost.Extensions;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.PluginHost.Process
{
    /// <summary>
    /// The host a plug-in is created with: its requests go to the client's ContainerStateService (021), named by the
    /// instance header; a fatal error, a close request and credentials to keep go out as lines on standard output.
    /// </summary>
    public class PluginProcessHost : IHost, IOCCHost1, IOCCHostSerenity, IOCCHostJoystick, IOCCHostRegisterForDragDrop,
        IOCCHostGeneral, IOCCHostLookupDatasourceIDs, IOCCHostOverlay
    {
        private readonly CallInvoker _client;
        private readonly Metadata _headers;

        public PluginProcessHost(Channel client, string instanceId)
        {
            _client = client == null ? null : new DefaultCallInvoker(client);
            _headers = new Metadata { { PluginHostProtocol.InstanceHeader, instanceId ?? string.Empty } };
        }

        /// <summary>The system the client is logged in to, as the client's run request gave it.</summary>
        public SystemInfo System { get; set; } = new SystemInfo();

        /// <summary>Whether the plug-in asked to hear of the thumbnail preference.</summary>
        public bool WantsThumbnailPreference { get; private set; }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public void ReportFatalError(string userMessage, string fullExceptionText)
        {
            Console.Error.WriteLine(fullExceptionText);
            Console.WriteLine(PluginHostProtocol.Error + userMessage?.Replace('\n', ' '));
        }

        public void RequestClose() => Console.WriteLine(PluginHostProtocol.Close);

        public void StoreCredentials(string credentials) =>
            Console.WriteLine(PluginHostProtocol.Credentials + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials ?? string.Empty)));

        public void InitiateStreams(List<string> cameraList)
        {
            var request = new InitiateDataSourcesRequest { DataSources = new DataSources() };
            request.DataSources.DataSources_.AddRange(cameraList.Select(id => new DataSource { UniqueIdentifier = id }));
            Call(nameof(IContainerStateService.InitiateDataSources), request, InitiateDataSourcesRequest.Parser);
        }

        public void RegisterForOnScreenNotifications(bool send) =>
            Call(nameof(IContainerStateService.EnableCameraOnScreenNotifications), new CameraOnScreenNotificationRequest { WantNotifications = send },
                CameraOnScreenNotificationRequest.Parser);

        public void RegisterForThumbnailPreference(bool send) => WantsThumbnailPreference = send;

        public string GetAuthToken() => System.AuthToken;

        public string GetBaseURI() => System.BaseURI;

        public List<SystemInfo> GetConnectedSystems() => new List<SystemInfo> { System };

        public void RegisterForJoystickNotifications(bool send) =>
            Call(nameof(IContainerStateService.EnableJoystickMode), new EnableJoystickModeRequest { IsEnabled = send }, EnableJoystickModeRequest.Parser);

        public void SetJoystickLimits(int xMin, int xMax, int yMin, int yMax, int zMin, int zMax, int uMin, int uMax)
        {
            var limits = new JoystickLimits
            {
                Min = new JoystickAxes { X = xMin, Y = yMin, Z = zMin, U = uMin },
                Max = new JoystickAxes { X = xMax, Y = yMax, Z = zMax, U = uMax }
            };
            Call(nameof(IContainerStateService.SetJoystickLimits), new SetJoystickLimitsRequest { JoystickLimits = limits }, SetJoystickLimitsRequest.Parser);
        }

        public void EscJoystick() => Call(nameof(IContainerStateService.ExitJoystickMode), new ExitJoystickModeRequest(), ExitJoystickModeRequest.Parser);

        public void RegisterForDragDrop(bool send) =>
            Call(nameof(IContainerStateService.EnableDragDrop), new EnableDragDropRequest { IsEnabled = send }, EnableDragDropRequest.Parser);

        public void LaunchContent(LaunchContent content) => LaunchContentList(new List<LaunchContent> { content });

        public void LaunchContentList(List<LaunchContent> contents)
        {
            var request = new LaunchContentRequest { Contents = new LaunchContents() };
            request.Contents.Contents.AddRange(contents.Select(c => new LaunchContentItem { Content = c.Serialize() }));
            Call(nameof(IContainerStateService.LaunchContent), request, LaunchContentRequest.Parser);
        }

        public List<string> LookupDatasourceIDs(string number)
        {
            var response = Call(nameof(IContainerStateService.GetDataSourceIds), new DataSourceNumber { Number = number }, DataSourceNumber.Parser,
                GetDataSourceIdsResponse.Parser);
            return response?.DataSourceIds?.Ids.Select(i => i.Id).ToList() ?? new List<string>();
        }

        private void Call<TRequest>(string method, TRequest request, MessageParser<TRequest> parser) where TRequest : class, IMessage<TRequest>
        {
            var response = Call(method, request, parser, Response.Parser);
            if (response != null && !response.Success)
            {
                throw new InvalidOperationException(response.ErrorMessage);
            }
        }

        private TResponse Call<TRequest, TResponse>(string method, TRequest request, MessageParser<TRequest> requestParser,
            MessageParser<TResponse> responseParser)
            where TRequest : class, IMessage<TRequest>
            where TResponse : class, IMessage<TResponse>
        {
            return _client?.BlockingUnaryCall(ContainerStateServiceBinding.Method(method, requestParser, responseParser), null,
                new CallOptions(_headers), request);
        }
    }
}
