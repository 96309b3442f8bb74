/*
 * Connects the mapping control to the host application. The constructor pulls host services from
 * the IHost, stores them in static fields and registers for host notifications; CreateControl then
 * hands those services to a single MainUserControl and starts it. Later host callbacks are
 * forwarded to that control and do nothing until it exists. GetPluginState and SetPluginState save
 * and restore the view as a pipe-separated string that PluginState can parse back.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Dranetia.Phoenix.PluginHostInterfaces;
using Mapping.Util;

namespace Mapping
{
    /// <summary>
    /// OCC Plugin class
    /// </summary>
    class Plugin : PluginBase, IOCCPlugin1, IOCCPluginReserved, IOCCPluginJoystick
    {
        public const string MappingVersion = "1.14.0.27";
        #region Fields
        private MainUserControl _mainUserControl;
        /// <summary>
        /// Host services are public static, so they are shared by every Plugin instance and
        /// reachable without a Plugin reference; each constructor call overwrites them.
        /// </summary>
        public static IHost _host;
        public static IOCCHost1 _OCCHost1;
        public static IOCCHostSerenity _IOCCHostSerenity;
        public static IOCCPluginReserved _IOCCPluginReserved;
        public static IOCCHostJoystick _IOCCHostJoystick;
        /// <summary>
        /// The only host service kept per instance; it is optional and used only when the host
        /// provides it.
        /// </summary>
        private readonly IOCCHostRegisterForDragDrop _IOCCHostRegisterForDragDrop;
        /// <summary>
        /// Returned as the plugin Description.
        /// </summary>
        private string _title = "Plugin support to be discontinued.";
        /// <summary>
        /// Holds the string handed in by SetPluginState until the control has finished
        /// initializing.
        /// </summary>
        private string pluginStateInitial;
        #endregion
        #region Constructor
        /// <summary>
        /// Plugin entry point
        /// </summary>
        /// <param name="host"></param>
        public Plugin(IHost host)
        {
            _host = host;
            _OCCHost1 = ServiceProviderUtil.GetService<IOCCHost1>(host);
            _IOCCHostSerenity = ServiceProviderUtil.GetService<IOCCHostSerenity>(host);
            _IOCCPluginReserved = ServiceProviderUtil.GetService<IOCCPluginReserved>(host);
            _IOCCHostJoystick = ServiceProviderUtil.GetService<IOCCHostJoystick>(host);
            _IOCCHostRegisterForDragDrop = ServiceProviderUtil.GetService<IOCCHostRegisterForDragDrop>(host);
            // Verify that interfaces created correctly. 
            if ((_OCCHost1 == null) || (_IOCCHostSerenity == null))
            {
                _host.ReportFatalError("Unable to create required interfaces", "IOCCHost1, IOCCHostSerenity");
            }
            _OCCHost1.RegisterForOnScreenNotifications(true);
            _OCCHost1.RegisterForThumbnailPreference(true);
            _IOCCHostJoystick.RegisterForJoystickNotifications(true);
            // Passes the same 0 and 100 pair four times, matching the four axis values that
            // OnJoystickNotification receives.
            _IOCCHostJoystick.SetJoystickLimits(0, 100, 0, 100, 0, 100, 0, 100);

            // Drag-drop registration happens only when the host supplies that service.
            if(_IOCCHostRegisterForDragDrop != null)
            {
                _IOCCHostRegisterForDragDrop.RegisterForDragDrop(true);
            }
        }

        private void ShowMessage(string body, SolidColorBrush backgroundColor)
        {
            if (_mainUserControl == null)
            {
                return;
            }

            _mainUserControl.Dispatcher.BeginInvoke((Action)(() =>
            {
                _mainUserControl.ShowMessage(body, backgroundColor);
            }));
        }

        #endregion

        #region PluginBaseOverrides

        /// <summary>
        /// Create the WPF component for display in the client
        /// </summary>
        public override FrameworkElement CreateControl()
        {
            // Repeated calls reuse the same control but reassign the host services and call Start
            // again each time.
            if (_mainUserControl == null)
            {
                _mainUserControl = new MainUserControl();
            }

            _mainUserControl.PluginHost = _host;
            _mainUserControl.PluginOCCHost1 = _OCCHost1;
            _mainUserControl.PluginOCCHostSerenity = _IOCCHostSerenity;
            // The sorting singleton gets its own reference to the same host service.
            SortingOrder.Instance.PluginOCCHostSerenity = _IOCCHostSerenity;
            _mainUserControl.PluginOCCReserved = _IOCCPluginReserved;
            _mainUserControl.PluginHostJoystick = _IOCCHostJoystick;
            _mainUserControl.Plugin1 = this;
            _mainUserControl.Start();

            return _mainUserControl;
        }

        public override string GetPluginKey()
        {
            return "<PLUGIN_KEY>";
        }

        public override string Name => "Legacy Mapping";
        public override string Description => _title;
        public override string Version => MappingVersion;
        public override bool IsOverlay => false;
        public override string PluginID => "0";

        /// <summary>
        /// Clean up when application is shutting down.
        /// </summary>
        public override void Shutdown()
        {
            // The control is cleaned up before the host is asked to close; if no control was
            // created, only the close request is made.
            _mainUserControl?.CleanUp();
            _host.RequestClose();
        }

        #endregion

        #region IOCCPluginOverrides

        /// <summary>
        /// Notification of thumbnail preference for tooltips.
        /// </summary>
        public void OnThumbnailPreferenceNotification(bool thumbnailPrefNotify)
        {
            if (_mainUserControl == null)
            {
                return;
            }

            // Stored on the control for later tooltips; a preference that arrives before the
            // control exists is dropped.
            _mainUserControl.ShouldShowThumbnailsInTooltip = thumbnailPrefNotify;
        }

        /// <summary>
        /// Notifies plugin camera went on screen
        /// </summary>
        public async void OnCameraOnScreeen(string CameraId, bool onScreen)
        {
            if (_mainUserControl == null)
            {
                return;
            }

            // Awaiting the dispatcher operation runs the camera update on the UI thread and
            // resumes this async void method after it completes.
            await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                _mainUserControl.ProcessOnCameraOnScreen(CameraId, onScreen);
            }));
        }

        /// <summary>
        /// This implementation of OCC Plugin interface converts
        /// joystick methods into pan-tilt-zoom calls for PTZ camera.
        /// </summary>
        public void OnJoystickNotification(int X, int Y, int Z, int U)
        {
            if (_mainUserControl == null)
            {
                return;
            }
            // Unlike the camera callback, this calls the control directly on whatever thread the
            // host uses.
            _mainUserControl.ProcessJoystickMove(X, Y, Z, U);
        }
        #endregion



        public void ReservedSetDataSource(string CameraId, string CameraNumber)
        {
            // Passed straight to the control's CenterOnCameraRequest; ignored when no control
            // exists.
            _mainUserControl?.CenterOnCameraRequest(CameraId, CameraNumber);
        }

        public bool RequiresCredentials => false;

        public void Login(string credentials)
        {
            // Not Implemented.
        }

        public void Logout()
        {
            // Not Implemented.
        }

        /// <summary>
        /// Called when the user shutsdown the viewingapp.exe
        /// </summary>
        public string GetPluginState()
        {
            string stateString = string.Empty;
            // Live view values are read only after the control has finished initializing; before
            // that, the string from SetPluginState is returned unchanged, so a restore that never
            // completed is not lost.
            if (_mainUserControl != null && !_mainUserControl.Initializing)
            {
                PluginState state = new PluginState();
                state.drawingid = _mainUserControl?.CurrentActiveDrawing?.id ?? string.Empty;
                state.left = MapViewModel.Instance.ContentOffsetX;
                state.top = MapViewModel.Instance.ContentOffsetY;
                state.zoomlevel = MapViewModel.Instance.ContentScale;
                state.systemId = MapViewModel.Instance.SelectedSystem?.Id ?? string.Empty;
                // Field order is drawingid|left|top|zoomlevel|systemId, for example
                // "d1|10.5|20|1.5|s1"; PluginState(string) reads the tokens back in this order.
                stateString = state.drawingid + "|" + state.left.ToString() + "|" + state.top.ToString() + "|" + state.zoomlevel.ToString() + "|" + state.systemId;
                Logger.Log("Plugin state is " + stateString);
            }
            else
            {
                // Empty when SetPluginState was never called.
                stateString = pluginStateInitial ?? string.Empty;
            }
            return stateString;
        }

        /// <summary>
        /// This is the one time call during initalization call to retain the previous plugin state before launching the mapping plugin
        /// </summary>
        public void SetPluginState(string state)
        {
            Logger.Log("Calling SetPluginState");
            // A null state is stored as empty, so GetPluginState never returns null.
            pluginStateInitial = state ?? string.Empty;
        }
    }

    /// <summary>
    /// Holds the saved view; the parameterless constructor leaves every field at its default.
    /// </summary>
    public class PluginState
    {
        public string drawingid;
        public double top;
        public double left;
        public double zoomlevel;
        public string systemId;

        public PluginState()
        {
        }

        public PluginState(string pluginState)
        {
            string[] tokens = pluginState.Split('|');
            // Fewer than four tokens leave all fields at their defaults, and a fifth token fills
            // systemId only when there are exactly five. For example, "d1|10.5|20|1.5" gives
            // drawingid d1, left 10.5, top 20, zoomlevel 1.5 and a null systemId.
            if (tokens.Length >= 4)
            {
                drawingid = tokens[0];
                left = System.Convert.ToDouble(tokens[1]);
                top = System.Convert.ToDouble(tokens[2]);
                zoomlevel = System.Convert.ToDouble(tokens[3]);
                if(tokens.Length == 5)
                {
                    systemId = tokens[4];
                }
            }
        }
    }
}
