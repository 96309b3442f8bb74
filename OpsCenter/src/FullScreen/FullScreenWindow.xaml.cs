/*
 * A top-level window that hosts a TabView and a sync playback bar. On load it takes the first
 * TabView's view model and hands it to the playback bar's view model. It then initializes the bar
 * with the window's Id, flags the playback manager as being in full screen and starts reloading
 * the tab. On unload it clears that flag and unregisters the key up/down helper. Key bindings come
 * from the data context at construction and again on every data context change, and the window
 * serves as a layer and a messenger token whose identity is its hash code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.FullScreen
{
    /// <summary>
    /// Interaction logic for FullScreenWindow.xaml
    /// </summary>
    public partial class FullScreenWindow : Window,
                                            ILayer,
                                            IMessengerToken
    {
        #region Constructors

        public FullScreenWindow()
        {
            new PerMonitorDpiBehavior(this);

            InitializeComponent();

            // The unload handler uses the playback manager and key helper that only the load
            // handler assigns, so Loaded must have run before Unloaded.
            Loaded += FullScreenWindow_Loaded;
            Unloaded += FullScreenWindow_Unloaded;
            DataContextChanged += FullScreenWindow_DataContextChanged;

            // Enable keybindings in toplevel fullscreen window
            KeyBindingCommandUtil.BindAll(DataContext, this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This window has no underlay window, so it always reports a zero handle.
        /// </summary>
        public IntPtr UnderlayWindowHandle
        {
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// Returns an already completed task holding a zero handle, so awaiting callers continue at
        /// once.
        /// </summary>
        public Task<IntPtr> UnderlayProcessStarted
        {
            get { return Task.FromResult(IntPtr.Zero); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Rebinds key bindings to the new data context; a change to null binds nothing.
        /// </summary>
        private void FullScreenWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext != null)
            {
                KeyBindingCommandUtil.BindAll(DataContext, this);
            }
        }

        /// <summary>
        /// Relies on Loaded having set both fields. The helper is dropped here, so a later load
        /// creates a fresh one.
        /// </summary>
        private void FullScreenWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            _syncPlaybackManager.IsInFullScreen = false;
            keyUpDownHelper.UnregisterWindow(this);
            keyUpDownHelper = null;
        }

        private void FullScreenWindow_Loaded(object sender, RoutedEventArgs e)
        {
            keyUpDownHelper = new TopWindowKeyUpDownHelper();
            keyUpDownHelper.RegisterWindow(this);

            // First throws if no TabView is in the visual tree yet, and the TabView's DataContext
            // must be a TabViewModel for the cast to succeed.
            var tab = (TabViewModel)this.FindVisualChildren<TabView>().First().DataContext;
            var viewModel = SyncPlaybackBarViewModel;
            viewModel.CurrentTabViewModel = tab;
            // Sets the tab first, then initializes the bar with this window's Id, which is its
            // hash code.
            viewModel.Initialize(Id);

            _syncPlaybackManager = viewModel.SyncPlaybackManager;
            _syncPlaybackManager.IsInFullScreen = true;

            // The reload task is handed to RunAsync rather than awaited, so Loaded returns without
            // waiting for the reload to finish.
            tab.ReloadTabAsync().RunAsync();
        }

        #endregion

        #region Public Methods

        public SyncPlaybackBarViewModelBase SyncPlaybackBarViewModel
        {
            get { return syncPlaybackBar.DataContext as SyncPlaybackBarViewModelBase; }
        }

        #endregion

        #region ILayer implementation

        Window ILayer.Window { get { return this; } }

        /// <summary>
        /// Id and MessengerToken both return GetHashCode, so for a given window they are equal.
        /// </summary>
        public int Id
        {
            get { return GetHashCode(); }
        }

        public bool IsDragging { get; }

        public event EventHandler<IsDraggingChangedEventArgs> IsDraggingChanged;

        #endregion

        #region Protected Methods

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a null reference.
        /// </summary>
        protected virtual void OnIsDraggingChanged(bool isDragging)
        {
            var handler = IsDraggingChanged;
            if (handler != null)
            {
                handler(this, new IsDraggingChangedEventArgs(isDragging));
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Assigned in Loaded from the playback bar's view model and used again in Unloaded.
        /// </summary>
        private ISyncPlaybackManager _syncPlaybackManager;
        private ITopWindowKeyUpDownHelper keyUpDownHelper;

        #endregion

        #region IMessengerToken implementation

        public object MessengerToken
        {
            get { return GetHashCode(); }
        }

        #endregion
    }
}
