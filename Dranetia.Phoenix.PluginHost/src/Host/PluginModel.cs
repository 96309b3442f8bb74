using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Grpc.Core;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Dranetia.Phoenix.PluginHost.IPC.Services.PluginService;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>A running plug-in as the client sees it: its metadata, joystick limits and the notifications it is sent.</summary>
    public class PluginModel : IDisposable
    {
        public PluginMetaData PluginMetaData { get; set; }

        public PluginJoystickLimits JoystickLimits { get; } = new PluginJoystickLimits();

        public Subject<DataSourceState> PlaybackState { get; } = new Subject<DataSourceState>();

        public Subject<DataSource> DataSourcesShown { get; } = new Subject<DataSource>();

        public Subject<DataSource> DataSourcesRemoved { get; } = new Subject<DataSource>();

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            PlaybackState.OnCompleted();
            DataSourcesShown.OnCompleted();
            DataSourcesRemoved.OnCompleted();
            ThumbnailPreferenceEnabled.OnCompleted();
            JoystickInput.OnCompleted();
            _connection?.Dispose();
        }

        private readonly PluginService.PluginServiceClient _client;
        private readonly RunRequest _runRequest;
        private readonly IDisposable _connection;

        public PluginModel()
        {
        }

        /// <summary>
        /// A plug-in running in a plug-in host process: calls go to the process's plug-in service, the
        /// notifications pushed into the subjects are sent on, and disposing ends the connection.
        /// </summary>
        public PluginModel(PluginMetaData pluginMetaData, string instanceId, PluginService.PluginServiceClient client,
            RunRequest runRequest, IDisposable connection)
        {
            PluginMetaData = pluginMetaData;
            InstanceID = instanceId;
            _client = client;
            _runRequest = runRequest;
            _connection = connection;
            PlaybackState.Subscribe(s => Send(_client.PlaybackStateChangedAsync(s)));
            DataSourcesShown.Subscribe(d => Send(_client.DataSourceShownAsync(d)));
            DataSourcesRemoved.Subscribe(d => Send(_client.DataSourceRemovedAsync(d)));
            ThumbnailPreferenceEnabled.Subscribe(b => Send(_client.ThumbnailPreferenceAsync(new ShowRequest { Show = b })));
            JoystickInput.Subscribe(j => Send(_client.JoystickAsync(new JoystickAxes { X = j.X, Y = j.Y, Z = j.Z, U = j.U })));
        }

        public string InstanceID { get; }

        public string Name => PluginMetaData?.Name;

        public bool IsDisposed { get; private set; }

        public Subject<bool> ThumbnailPreferenceEnabled { get; } = new Subject<bool>();

        public Subject<JoystickInput> JoystickInput { get; } = new Subject<JoystickInput>();

        /// <summary>Raised when the plug-in reports a fatal error, asks to close, or its process ends.</summary>
        public event EventHandler<PluginErrorEventArgs> Error;

        public void RaiseError(string message) => Error?.Invoke(this, new PluginErrorEventArgs(message));

        /// <summary>Creates the plug-in's control in the cell's window, with its saved state.</summary>
        public Task RunApplication() => Check(_client.RunAsync(_runRequest));

        public async Task<string> GetState() => IsDisposed ? null : (await _client.GetStateAsync(new Request())).State;

        /// <summary>Shuts the plug-in down; its process then ends.</summary>
        public Task Stop() => IsDisposed ? Task.CompletedTask : Check(_client.StopAsync(new Request()));

        public Task SwitchWindow(int windowHandle) => Check(_client.SwitchWindowAsync(new WindowRequest { WindowHandle = windowHandle }));

        public Task CenterOnMap(DataSource dataSource) => Check(_client.CenterOnMapAsync(dataSource));

        private static async Task Check(AsyncUnaryCall<Response> call)
        {
            var response = await call;
            if (!response.Success) throw new InvalidOperationException(response.ErrorMessage);
        }

        /// <summary>Notifications are sent without waiting; one that fails is dropped (an ended process raises Error).</summary>
        private static void Send(AsyncUnaryCall<Response> call)
        {
            call.ResponseAsync.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    /// <summary>The ranges the plug-in's joystick axes are scaled to.</summary>
    public class PluginJoystickLimits
    {
        public Limit X { get; set; } = new Limit(0, 100);

        public Limit Y { get; set; } = new Limit(0, 100);

        public Limit Z { get; set; } = new Limit(0, 100);

        public Limit U { get; set; } = new Limit(0, 100);
    }
}
