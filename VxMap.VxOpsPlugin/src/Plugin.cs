/*
 * Entry point that the host loads. It wraps the host in a PluginHost, builds the bootstrapper
 * around that wrapper, and implements the host's plugin interfaces by forwarding only the few
 * calls it uses. CreateControl must run before any forwarded call, because it runs the
 * bootstrapper, passes the base URI and auth token to the application model, hooks application
 * exit to a close request, and returns the main view. Joystick input and data-source selection go
 * through the bootstrapper to the application model, while on-screen camera state goes to
 * PluginHost.
 */
using Dranetia.Phoenix.PluginHostInterfaces;
using VxMap.VxOpsPlugin.Infrastructure;
using VxMap.VxOpsPlugin.Services.Host;

namespace VxMap.VxOpsPlugin
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using UI.Resources;
 
    public class Plugin : PluginBase, IOCCPluginGeneral, IOCCPluginOverlay, IOCCPlugin1, IOCCPluginReserved, IOCCPluginJoystick
    { 
        private static void Main(string[] args) {}

        public override string Name { get; } = string.Format("{0}s", "VxMap");

        /// <summary>
        /// Read from the file version of the executing assembly's file on disk.
        /// </summary>
        public override string Version { get; } = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

        public override string PluginID { get; } = "0";

        public Plugin(IHost host)
        {
            _host = new PluginHost(host);
            _bootstrapper = new PluginBootstrapper(_host);
        }

        public bool RequiresCredentials => true;

        public override string Description => Name;
        public override bool IsOverlay => false;

        public override FrameworkElement CreateControl()
        {
            var applicationResources = new UiResourcesAppResources();
            applicationResources.Add();
            // Run builds the container first, and SetSystemInfo then resolves the application
            // model from it.
            _bootstrapper.Run();

            var baseUri = _host.GetBaseUri();
            var authToken = _host.GetAuthToken();
            _bootstrapper.SetSystemInfo(baseUri, authToken);

            _application = Application.Current;
            // When the WPF application exits, the plugin asks the host to close it.
            _application.Exit += _application_Exit;
            return _bootstrapper.GetMainView();
        }

        private void _application_Exit(object sender, ExitEventArgs e)
        {
           _host.RequestClose();
        }

        public override string GetPluginKey()
        {
            return "YOUR_PLUGIN_KEY";
        }

        public string GetPluginState()
        {
            return string.Empty;
        }

        public void Login(string credentials)
        {
        }

        public void Logout()
        {
        }

        public void OnCameraOnScreeen(string cameraId, bool onScreen)
        {
            // Only this overload records on-screen state; the other method with the same
            // parameters does nothing.
            _host.SetCameraOnScreen(cameraId, onScreen);
        }

        public void OnCameraOnScreen(string cameraId, bool onScreen)
        {
        }

        public void OnJoystickNotification(int X, int Y, int Z, int U)
        {
            _bootstrapper.HandleJoystickData(X, Y, Z, U);
        }

        public void OnThumbnailPreferenceNotification(bool show)
        {
        }

        public void OnVideoPlayPause(string dataSourceId, string number, bool live, bool playing, DateTime utcTime)
        {
        }

        public void OnVideoRemoved()
        {
        }

        public void OnVideoTimer(DateTime utcTime)
        {
        }

        public void ReservedSetDataSource(string dataSourceID, string number)
        {
            _bootstrapper.CenterOnCamera(dataSourceID, number);
        }

        public void SetPluginState(string pluginState)
        {
        }
        public override void Shutdown()
        {
            _bootstrapper.Exit();
        } 

        private readonly PluginBootstrapper _bootstrapper;
        private readonly PluginHost _host;
        private Application _application; 
    }

}
