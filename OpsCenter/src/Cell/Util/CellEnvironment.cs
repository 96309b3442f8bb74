/*
 * Groups the services that cells depend on into fixed holder objects: a general one and a
 * video-specific subclass that extends it. The caller builds an environment with every dependency
 * and hands it to cells, which read its get-only properties instead of resolving each service
 * themselves. The subclass sends its shared dependencies up through the base constructor and
 * stores the rest in its own properties, so a video cell reaches both sets through one reference.
 * Because construction fixes every value, giving a cell a different service means building a new
 * environment.
 */
using System.Windows.Threading;
using CommonServiceLocator;
using Unity;
using NodaTime;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz.Digital;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Connection;
using Dranetia.Phoenix.UI.Util.Shutdown;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Playback;

namespace Dranetia.Phoenix.UI.Cell.Util
{
    /// <summary>
    /// Bundle of shared services passed to cells in one object instead of as separate constructor
    /// arguments; every property is set once in the constructor and never changes.
    /// </summary>
    public class CellEnvironment
    {
        /// <summary>
        /// Arguments are stored as given; none is checked for null, so a missing dependency
        /// surfaces only when a cell uses it.
        /// </summary>
        public CellEnvironment(
            IPlaybackManagerFactory playbackManagerFactory,
            IWorkspaceManager workspaceManager,
            ILoginManager loginManager,
            IBookmarkManager bookmarkManager,
            ISecurityManager securityManager,
            IGlobalWindowManager globalWindowManager,
            INavigationManager navigationManager,
            Common.Threading.IDispatcher dispatcher,
            IMonitorManager monitorManager)
        {
            // The order of these assignments has no effect, since each property is independent and
            // nothing reads them during construction.
            WorkspaceManager = workspaceManager;
            PlaybackManagerFactory = playbackManagerFactory;
            BookmarkManager = bookmarkManager;

            SecurityManager = securityManager;
            LoginManager = loginManager;

            // This is the Common.Threading interface, named in full in the parameter list, not the
            // WPF Dispatcher that the System.Windows.Threading using directive also brings in.
            Dispatcher = dispatcher;

            GlobalWindowManager = globalWindowManager;
            NavigationManager = navigationManager;
            MonitorManager = monitorManager;
        }

        /// <summary>
        /// Get-only auto-properties can be assigned only in a constructor, which is what keeps this
        /// bundle fixed after creation.
        /// </summary>
        public IWorkspaceManager WorkspaceManager { get; }
        public IPlaybackManagerFactory PlaybackManagerFactory { get; }
        public IBookmarkManager BookmarkManager { get; }

        /// <summary>
        /// Exposing the security manager here lets any cell reach it without its own container
        /// lookup.
        /// </summary>
        public ISecurityManager SecurityManager { get; }
        public ILoginManager LoginManager { get; }

        public IDispatcher Dispatcher { get; }

        public IGlobalWindowManager GlobalWindowManager { get; }
        public INavigationManager NavigationManager { get; }

        /// <summary>
        /// MonitorManager is the last of the nine values the subclass forwards through base(...).
        /// </summary>
        public IMonitorManager MonitorManager { get; }
    }

    /// <summary>
    /// Adds the services only video cells need on top of the base bundle.
    /// </summary>
    public class VideoCellEnvironment : CellEnvironment
    {
        /// <summary>
        /// Nine arguments are forwarded to the base class in its own parameter order, which differs
        /// from the order here; keep the mapping by name when adding parameters.
        /// </summary>
        public VideoCellEnvironment(ITucsonControllerFactory tucsonControllerFactory, ISchedulerFactory schedulerFactory, IWorkspaceManager workspaceManager, IPlaybackManagerFactory playbackManagerFactory, IBookmarkManager bookmarkManager, ICellDataSourceHelper cellDataSourceHelper, IClock clock, ISecurityManager securityManager, ILoginManager loginManager, ISendToHelper sendToHelper, IDispatcher dispatcher, ImmersivePtzOperationsFactory immersivePtzOperationsFactory, DigitalZoomNotificationManager digitalZoomNotificationManager, IConnectionManager connectionManager, IClipManager clipManager, IGlobalWindowManager globalWindowManager, IAudioPlayer audioPlayer, INavigationManager navigationManager, IDrareDorManager drareDorManager, IMonitorManager monitorManager, IPluginViewModelFactory pluginViewModelFactory, IShutdownManager shutdownManager, IConfigurationProvider configProvider, IJoystickManager joystickManager, JumpToPopupViewModel jumpToPopupModel, IMessenger messenger, ILinkedPtzManager linkedPtzManager, IMemoryManager memoryManager)
            : base(playbackManagerFactory, workspaceManager, loginManager, bookmarkManager, securityManager, globalWindowManager, navigationManager, dispatcher, monitorManager)
        {
            // Only services the base class lacks are stored here; the shared nine are already set
            // by the base constructor before this body runs.
            TucsonControllerFactory = tucsonControllerFactory;
            SchedulerFactory = schedulerFactory;
            CellDataSourceHelper = cellDataSourceHelper;
            // Time-dependent cell logic reads the time from whatever IClock is supplied here
            // rather than from the system directly.
            Clock = clock;

            SendToHelper = sendToHelper;

            // ImmersivePtzOperationsFactory and DigitalZoomNotificationManager are concrete
            // classes, not interfaces, so a replacement must be that type or derive from it.
            ImmersivePtzOperationsFactory = immersivePtzOperationsFactory;

            DigitalZoomNotificationManager = digitalZoomNotificationManager;

            // Connection and clip services exist only on video cells; code holding a plain
            // CellEnvironment must cast to reach them.
            ConnectionManager = connectionManager;
            ClipManager = clipManager;

            // Each remaining service is stored as passed; the constructor creates no services of
            // its own.
            AudioPlayer = audioPlayer;
            DrareDorManager = drareDorManager;
            PluginViewModelFactory = pluginViewModelFactory;
            ShutdownManager = shutdownManager;
            // The parameter is named configProvider but is exposed as ConfigurationProvider.
            ConfigurationProvider = configProvider;
            JoystickManager = joystickManager;
            // A single popup view model shared by every cell that receives this environment.
            JumpToPopupViewModel = jumpToPopupModel;
            Messenger = messenger;
            LinkedPtzManager = linkedPtzManager;
            MemoryManager = memoryManager;
        }

        public ITucsonControllerFactory TucsonControllerFactory { get; }
        public ISchedulerFactory SchedulerFactory { get; }
        public ICellDataSourceHelper CellDataSourceHelper { get; }
        public IClock Clock { get; }
        public ISendToHelper SendToHelper { get; }

        public ImmersivePtzOperationsFactory ImmersivePtzOperationsFactory { get; }
        public DigitalZoomNotificationManager DigitalZoomNotificationManager { get; }
        public IConnectionManager ConnectionManager { get; }
        public IClipManager ClipManager { get; }
        public IAudioPlayer AudioPlayer { get; }
        public IDrareDorManager DrareDorManager { get; }
        public IPluginViewModelFactory PluginViewModelFactory { get; }
        public IShutdownManager ShutdownManager { get; }
        public IConfigurationProvider ConfigurationProvider { get; }
        public IJoystickManager JoystickManager { get; }

        public JumpToPopupViewModel JumpToPopupViewModel { get; }

        /// <summary>
        /// Cells publish messages such as DisplayCellNotificationMessage through this messenger.
        /// </summary>
        public IMessenger Messenger { get; }
        public ILinkedPtzManager LinkedPtzManager { get; }
        /// <summary>
        /// The environment only hands out services and never disposes them; whoever created those
        /// instances keeps ownership of their lifetimes.
        /// </summary>
        public IMemoryManager MemoryManager { get; }
    }
}
