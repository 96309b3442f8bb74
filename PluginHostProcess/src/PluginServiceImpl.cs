using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Grpc.Core;
using Dranetia.Phoenix.PluginHost.Extensions;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Dranetia.Phoenix.PluginHost.IPC.Services.PluginService;
using Dranetia.Phoenix.PluginHostInterfaces;
using PluginServiceBase = Dranetia.Phoenix.PluginHost.IPC.Services.PluginService.PluginService.PluginServiceBase;

namespace Dranetia.Phoenix.PluginHost.Process
{
    /// <summary>
    /// What the client asks of the plug-in (PluginModel's calls): each runs on the plug-in's WPF thread. Run creates the
    /// plug-in (the client knows the instance by then, so its constructor's calls are answered) and shows its control as
    /// a borderless child window of the client's cell window (the plug-ins look up their Window); Stop shuts the
    /// plug-in down and ends the process.
    /// </summary>
    public class PluginServiceImpl : PluginServiceBase
    {
        private const int WS_CHILD = 0x40000000, GWL_STYLE = -16;
        private readonly Func<PluginBase> _createPlugin;
        private readonly PluginProcessHost _host;
        private PluginBase _plugin;
        private readonly Dispatcher _dispatcher;
        private Window _window;
        private string _shownDataSource;

        public PluginServiceImpl(Func<PluginBase> createPlugin, PluginProcessHost host, Dispatcher dispatcher)
        {
            _createPlugin = createPlugin;
            _host = host;
            _dispatcher = dispatcher;
        }

        public override Task<Response> Run(RunRequest request, ServerCallContext context) => OnPlugin(() =>
        {
            _host.System = new SystemInfo { Id = request.SystemId, Name = request.SystemName, BaseURI = request.BaseUri, AuthToken = request.AuthToken };
            _plugin = _createPlugin();
            if (!string.IsNullOrEmpty(request.State)) (_plugin as IOCCPlugin1)?.SetPluginState(request.State);
            var parent = new IntPtr(request.WindowHandle);
            GetClientRect(parent, out var size);
            _window = new Window { Title = _plugin.Name, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Content = _plugin.CreateControl() };
            var handle = new WindowInteropHelper(_window).EnsureHandle();
            SetWindowLong(handle, GWL_STYLE, WS_CHILD);
            SetParent(handle, parent);
            _window.Show();
            MoveWindow(handle, 0, 0, size.Right, size.Bottom, true);
            if (_plugin is IOCCPluginGeneral general && general.RequiresCredentials && !string.IsNullOrEmpty(request.Credentials))
            {
                general.Login(request.Credentials);
            }
        });

        public override async Task<StateReply> GetState(Request request, ServerCallContext context)
        {
            return new StateReply { State = await _dispatcher.InvokeAsync(() => (_plugin as IOCCPlugin1)?.GetPluginState() ?? string.Empty) };
        }

        public override Task<Response> Stop(Request request, ServerCallContext context) => OnPlugin(() =>
        {
            (_plugin as IOCCPluginGeneral)?.Logout();
            _plugin?.Shutdown();
            _window?.Close();
            _dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
        });

        public override Task<Response> SwitchWindow(WindowRequest request, ServerCallContext context) => OnPlugin(() =>
        {
            var parent = new IntPtr(request.WindowHandle);
            GetClientRect(parent, out var size);
            var handle = new WindowInteropHelper(_window).Handle;
            SetParent(handle, parent);
            MoveWindow(handle, 0, 0, size.Right, size.Bottom, true);
        });

        /// <summary>An overlay plug-in hears when its cell's video starts, pauses or goes, and else of its time.</summary>
        public override Task<Response> PlaybackStateChanged(DataSourceState request, ServerCallContext context) => OnPlugin(() =>
        {
            if (!(_plugin is IOCCPluginOverlay overlay)) return;
            if (!request.IsOnScreen)
            {
                _shownDataSource = null;
                overlay.OnVideoRemoved();
                return;
            }
            var play = request.PlaybackState.ToPlayParameter();
            var time = play.GetCurrentPlaybackTime().ToDateTimeUtc();
            var shown = $"{request.DataSource.UniqueIdentifier}|{play.IsLive()}|{play.IsPaused()}";
            if (shown == _shownDataSource)
            {
                overlay.OnVideoTimer(time);
                return;
            }
            _shownDataSource = shown;
            overlay.OnVideoPlayPause(request.DataSource.UniqueIdentifier, request.DataSource.Number, play.IsLive(), !play.IsPaused(), time);
        });

        public override Task<Response> DataSourceShown(DataSource request, ServerCallContext context) =>
            OnPlugin(() => (_plugin as IOCCPlugin1)?.OnCameraOnScreeen(request.UniqueIdentifier, true));

        public override Task<Response> DataSourceRemoved(DataSource request, ServerCallContext context) =>
            OnPlugin(() => (_plugin as IOCCPlugin1)?.OnCameraOnScreeen(request.UniqueIdentifier, false));

        /// <summary>The client asks a map plug-in to center on a camera.</summary>
        public override Task<Response> CenterOnMap(DataSource request, ServerCallContext context) =>
            OnPlugin(() => (_plugin as IOCCPluginReserved)?.ReservedSetDataSource(request.UniqueIdentifier, request.Number));

        public override Task<Response> ThumbnailPreference(ShowRequest request, ServerCallContext context) => OnPlugin(() =>
        {
            if (_host.WantsThumbnailPreference) (_plugin as IOCCPlugin1)?.OnThumbnailPreferenceNotification(request.Show);
        });

        public override Task<Response> Joystick(JoystickAxes request, ServerCallContext context) =>
            OnPlugin(() => (_plugin as IOCCPluginJoystick)?.OnJoystickNotification(request.X, request.Y, request.Z, request.U));

        private async Task<Response> OnPlugin(Action action)
        {
            try
            {
                await _dispatcher.InvokeAsync(action);
                return new Response { Success = true };
            }
            catch (Exception e)
            {
                return new Response { Success = false, ErrorMessage = e.Message };
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr window, out Rect rect);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr window, int index, int value);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr child, IntPtr parent);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr window, int x, int y, int width, int height, bool repaint);
    }
}
