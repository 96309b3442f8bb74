/*
 * Presents the event viewer to the plugin host as a WPF control and passes host calls on to a
 * shared host manager. Both constructors resolve that manager and a logger from
 * ViewModelLocator.Container and register this instance with the manager. Only the constructor
 * given a non-null IHost hands the host over, and that is what lets the manager reach host
 * services. CreateControl merges the application-wide resources, builds MainView and turns the
 * loading indicator on once the view has loaded. Saved state is read and restored through the
 * manager's MainViewModel, and Shutdown asks the host to close.
 */
using System.Windows;
using System;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.EventViewer.Managers;
using Dranetia.Phoenix.EventViewer.ViewModel;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.EventViewer.Utilities;

namespace Dranetia.Phoenix.EventViewer.PluginAPI
{
    public class Plugin : PluginBase, IOCCPlugin1, IOCCPluginJoystick
    {
        /// <summary>
        /// Shared with the rest of the plugin through the container. The constructors write
        /// EVPlugin and TheHost into it, and later host calls such as Shutdown, state handling and
        /// drag-and-drop registration go through it.
        /// </summary>
        private readonly IPluginHostManager _pluginHostManager;
        private PluginLogger.PluginLog _logger;

        // Update when version changes
        private readonly string _eventViewerVersion = "1.0.14.0";

        /// <summary>
        /// Standalone path: no host is passed, so the manager's host interfaces stay unresolved.
        /// With no system selected, the manager gets null for the base URI and token, IsSerenity is
        /// false and ReloadSystem loads test data instead of calling a server.
        /// </summary>
        public Plugin()
        {
            _pluginHostManager = ViewModelLocator.Container.Resolve<IPluginHostManager>();
            _pluginHostManager.EVPlugin = this;
            _logger = ViewModelLocator.Container.Resolve<PluginLogger.PluginLog>();

            _logger.TraceInformation(string.Format(""));
            _logger.TraceInformation(string.Format(">>> Plugin.Plugin() - Running Standalone"));
        }

        public Plugin(IHost host)
        {
            _pluginHostManager = ViewModelLocator.Container.Resolve<IPluginHostManager>();
            _pluginHostManager.EVPlugin = this;
            _logger = ViewModelLocator.Container.Resolve<PluginLogger.PluginLog>();

            if (host != null)
            {
                _logger.TraceInformation(string.Format(""));
                _logger.TraceInformation(string.Format(">>> Plugin.Plugin(IHost is valid) - Running as a Plug-in in the Ops Center"));
            }
            else
            {
                // Stops here when a debugger is attached. The return below then skips the TheHost
                // assignment, so the manager keeps no host.
                System.Diagnostics.Debugger.Break();

                _logger.TraceInformation(string.Format(""));
                _logger.TraceError(string.Format(">>> Plugin.Plugin(IHost is null) - Something isn't right. IHost should not be null"));
                return;
            }
            // Assigning the host makes the manager look up each host service interface and report
            // any that are missing.
            _pluginHostManager.TheHost = host;
        }

        #region Resources
        /// <summary>
        /// Must run only once per application, because Resources.Add throws ArgumentException when
        /// the "Locator" key already exists, so a second CreateControl call would fail here.
        /// </summary>
        private void SetGlobalResources()
        {
            Application.Current.Resources.Add("Locator", new ViewModelLocator());

            // Order matters: WPF searches merged dictionaries from the last added to the first, so
            // when a key is defined twice, the later entry in this list wins.
            AddResourceDictionaries("pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Converters.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Shared;component/Resources/Converters.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/UXGGlobalStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/Colors.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Images.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/HoverImageButtonTheme.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGControlsRegularTheme.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGControlsHighVisibilityTheme.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/DeprecatedStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/CommonStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Components/ProgressSpinnerTheme.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/GlobalScrollBarStyle.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/Images.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/MoreImages.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/ButtonStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/PopupButtonStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/JumpToCalendarStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/JumpToDateTimeUpDownStyles.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/GumboStyle.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/Resources/GumboBoxStyle.xaml",
                "pack://application:,,,/Dranetia.Phoenix.EventViewer;component/SelectBox/SelectBoxStyle.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Components/ComboBoxes/FilterSelectorBoxTheme.xaml",
                "pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/Generic.xaml");
        }

        private void AddResourceDictionaries(params string[] uris)
        {
            foreach (string uri in uris)
            {
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // Setting Source loads the XAML at once, so a pack URI that cannot be resolved
                // throws here and the remaining dictionaries are not merged.
                resourceDictionary.Source = new Uri(uri, UriKind.RelativeOrAbsolute);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }
        #endregion

        /// <summary>
        /// Resources are merged before MainView is constructed so they are available while the view
        /// builds. The Loaded handler turns ShowLoading on, and the host manager writes it again as
        /// background loads start and end.
        /// </summary>
        public override FrameworkElement CreateControl()
        {
            SetGlobalResources();
            var eventViewerView = new MainView();
            // Registration reaches the host only if the drag-drop interface was resolved;
            // otherwise the manager just logs the attempt.
            _pluginHostManager.RegisterForDragDrop(true);
            eventViewerView.Loaded += MainView_Loaded;
            return eventViewerView;
        }

        public void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            _pluginHostManager.TheMainViewModel.ShowLoading = true;
        }

        public override string Description
        {
            get { return "Video Xpert Event Viewer Plugin."; }
        }

        public override string GetPluginKey()
        {
            return "<plugin-key>";
        }

        public override bool IsOverlay
        {
            get { return false; }
        }

        public override string Name
        {
            get { return "Event Viewer"; }
        }

        public override string PluginID
        {
            get { return "1"; }
        }

        public override void Shutdown()
        {
            _pluginHostManager.RequestClose();
        }

        public override string Version
        {
            get { return _eventViewerVersion; }
        }

        /// <summary>
        /// Returns an empty string while the manager holds no MainViewModel.
        /// </summary>
        public string GetPluginState()
        {
            _logger.TraceInformation("GetPluginState() called");
            if (_pluginHostManager != null && _pluginHostManager.TheMainViewModel != null)
            {
                return _pluginHostManager.TheMainViewModel.GetPluginState();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The host may restore state before any view exists, so a MainViewModel is first resolved
        /// from the container and stored in the manager, and the state is applied to that instance.
        /// </summary>
        public void SetPluginState(string pluginState)
        {
            _logger.TraceInformation("SetPluginState() called");
            if (_pluginHostManager.TheMainViewModel == null)
            {
                _pluginHostManager.TheMainViewModel = ViewModelLocator.Container.Resolve<MainViewModel>();
            }
            if (_pluginHostManager != null && _pluginHostManager.TheMainViewModel != null)
            {
                _pluginHostManager.TheMainViewModel.ApplyPluginState(pluginState);
            }else{
                _logger.TraceError("Error: Problem Setting Plugin State. Skipping...");
            }
        }

        public void Login(string credentials)
        {

        }

        public void Logout()
        {

        }

        public void OnCameraOnScreeen(string cameraId, bool onScreen)
        {

        }

        public void OnThumbnailPreferenceNotification(bool show)
        {

        }

        public bool RequiresCredentials
        {
            get { return false; }
        }

        public void OnJoystickNotification(int X, int Y, int Z, int U)
        {

        }
    }
}
