/*
 * Code-behind for a tab window that hosts tabs, a sync playback bar and an optionally docked prime
 * view, and that keeps window chrome in step with view-model flags. On load it registers with the
 * key helper and messenger and starts sync playback. It then applies the startup window state and
 * syncs full-screen mode. Full-screen and plug-in count changes arrive through binding watcher
 * callbacks. Full-screen mode and window state changes feed each other, so a timestamp and a
 * re-entrancy flag stop the two from bouncing. Docking or removing the prime view resizes the
 * window and refreshes the window buttons and video positions; closing unregisters from the
 * messenger, view model and underlay proxy.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.VisualStyles;
using System.Windows.Input;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using GongSolutions.Wpf.DragDrop;
using Unity;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ClosePlugins;
using Dranetia.Phoenix.UI.Core.Behaviors;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Messages;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Interaction logic for TabWindow.xaml
    /// </summary>
    public partial class TabWindow : RegularWindow, ICanDockPrime, ILayer, ITabWindow, IMessengerToken, IBindingWatcherCallback, IMoveWindowHelperCallback
    {
        /// <summary>
        /// Added to the prime view's width when the window grows or shrinks around it, so docking a
        /// 300-wide prime widens the window by 295.
        /// </summary>
        const double WIDTH_OFFSET_WHEN_PRIME_DOCKED = -5;
        const double LEFT_OFFSET_WHEN_DOCKING_PRIME_LEFT = 0;

        /// <summary>
        /// A small delay applied when exiting full-screen mode.
        /// This is here to prevent multiple technically different, but visually identical states updates
        /// from causing the window to toggle back into full-screen mode.
        /// </summary>
        const double IGNORE_WINDOW_STATE_CHANGE_DELAY_MS = 1000;

        /// <summary>
        /// The low four bits of a WM_SYSCOMMAND wParam are used by the system, so commands are
        /// compared after masking; for example 0xF012 masks to 0xF010 and counts as a move.
        /// </summary>
        const int SYSCOMMAND_MASK = 0xFFF0;
        const int SC_MOVE = 0xF010;

        #region members
        private AdornerLayer _adornerLayer;
        private DockIndicatorAdorner _primeDockIndicatorAdorner;
        /// <summary>
        /// Created on load and released on unload, so a window that is loaded again gets a fresh
        /// helper.
        /// </summary>
        private ITopWindowKeyUpDownHelper keyUpDownHelper;

        public CellCallUpDialog CellCallUpDialog { get; } = new CellCallUpDialog();

        /// <summary>
        /// Starts at construction time, so any state change after that is acted on until
        /// full-screen handling pushes this value forward.
        /// </summary>
        private DateTime _ignoreWindowStateChangesUntil = DateTime.UtcNow;
        /// <summary>
        /// Window state captured when entering full-screen mode, used to decide between maximizing
        /// and restoring on exit.
        /// </summary>
        private WindowState _previousWindowState;
        /// <summary>
        /// Set only while Window_StateChanged clears the full-screen flag, so the watcher callback
        /// does not re-run full-screen handling for that change.
        /// </summary>
        private bool _ignoreIsFullScreenTabModeChanges;
        private readonly UnderlayWindowProxy _underlayWindowProxy;
        private string _memoryManagerRegistrationKey;
        /// <summary>
        /// Cleared on load for windows that are not move-helper windows, or when
        /// MoveWindowHelperCompleted runs; readiness is not reported while it is set.
        /// </summary>
        private bool _waitingForMoveWindowHelper = true;
        /// <summary>
        /// Static, so the manager is resolved from the container once, on the first drag event of
        /// any window, and shared by all of them.
        /// </summary>
        private static readonly Lazy<IDragDropManager> _dragDropManagerProvider = new Lazy<IDragDropManager>(() => ViewModelLocator.Container.Resolve<IDragDropManager>());

        #endregion

        public TabWindow()
        {
            ShowMaximized = false;
            ShowMinimized = false;
            // Runs first so the named elements and XAML-set values exist before the data context
            // is bound and the proxy is built.
            InitializeComponent();
            DataContext.BindAll(this);
            CloseReason = TabWindowCloseReason.OTHER;

            _underlayWindowProxy = new UnderlayWindowProxy(this);

            // The returned key is kept so the finalizer can unregister this same registration.
            _memoryManagerRegistrationKey = Common.Util.MemoryManager.INSTANCE.Register(this);

            // Registered under this window's token, so only close messages sent with that token
            // reach this window; OnClosed removes all of this window's registrations.
            Messenger.Default.Register<CloseWindowMessage>(this, MessengerToken, CloseWindowMessageReceived);
        }

        ~TabWindow()
        {
            Common.Util.MemoryManager.INSTANCE.Unregister(_memoryManagerRegistrationKey);
        }

        /// <summary>
        /// The window handle of the UnderlayPanel of this tab as specified or determined via
        /// handshaking.  This is populated by a separate thread, so it will be zero until the
        /// handshaking process is complete.
        /// </summary>
        public IntPtr UnderlayWindowHandle
        {
            get { return _underlayWindowProxy.UnderlayWindowHandle; }
        }

        /// <summary>
        /// When this ahs result a non-zero value, <see cref="UnderlayWindowHandle"/> is populated.
        /// </summary>
        public Task<IntPtr> UnderlayProcessStarted
        {
            // Exposes the proxy's task as is, so awaiting it waits for the underlay process start
            // handled by the proxy.
            get { return _underlayWindowProxy.UnderlayProcssStarted; }
        }

        protected override IntPtr OnWindowMessage(IntPtr hwnd, WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only full-screen mode swallows title-bar double clicks and move commands; min/max
            // sizing is computed in both modes.
            if (IsFullScreenTabMode)
            {
                switch (msg)
                {
                    // Prevent a double click on the title bar from changing the window state.
                    case WindowMessage.WM_NCLBUTTONDBLCLK:
                        handled = true;
                        break;

                    // Make sure that we don't resize beyond the client area.
                    case WindowMessage.WM_GETMINMAXINFO:
                        ThemedWindow.WmGetMinMaxInfo(hwnd, lParam);
                        break;

                    // Prevent movement.
                    case WindowMessage.WM_SYSCOMMAND when (wParam.ToInt32() & SYSCOMMAND_MASK) == SC_MOVE:
                    {
                        handled = true;
                        break;
                    }
                }
            }
            else if (msg == WindowMessage.WM_GETMINMAXINFO)
            {
                ThemedWindow.WmGetMinMaxInfo(hwnd, lParam);
            }

            // Always forwarded to the base handler, even when a case above marked the message
            // handled.
            return base.OnWindowMessage(hwnd, msg, wParam, lParam, ref handled);
        }

        protected override void OnIsDraggingChanged(bool isDragging)
        {
            // Clears the graphics registered under this window's Id before the base class reacts
            // to the drag state change.
            ViewModel.ClearGraphics(Id);
            base.OnIsDraggingChanged(isDragging);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            keyUpDownHelper = new TopWindowKeyUpDownHelper();
            keyUpDownHelper.RegisterWindow(this);

            Messenger.Default.Send(new TabWindowLoaded(this));

            // Read on the UI thread before Task.Run, because the bar's DataContext must be read on
            // the dispatcher thread; only Initialize runs on the thread pool.
            var viewModel = SyncPlaybackBarViewModel;
            Task.Run(() => viewModel.Initialize(MessengerToken, false));

            var tvm = DataContext as TabWindowViewModel;
            if (tvm != null)
            {
                // Registered with the same token that the messenger and sync playback use.
                tvm.RegisterWindow(MessengerToken);
                
                // need sync so we can pass playback state to appropriate sub components
                // windows configured in sync playback mode must be shown maximized, as they don't
                // contain sufficient controls to allow the user to restore or move the window.
                if (tvm.IsSharedDisplayMode)
                {
                    ShowMaximized = true;
                }
            }

            // ShowMaximized wins over ShowMinimized; a window already in the requested state is
            // left alone, and a state set directly before showing is kept but logged.
            if (ShowMaximized && WindowState != WindowState.Maximized)
            {
                WindowState = WindowState.Maximized;
            }
            else if (ShowMinimized && WindowState != WindowState.Minimized)
            {
                WindowState = WindowState.Minimized;
            }
            else if (WindowState == WindowState.Maximized)
            {
                Log.Warn("ShowMaximized=true should be used instead of WindowState=Maximized prior to the window being shown.");
            }
            else if (WindowState == WindowState.Minimized)
            {
                Log.Warn("ShowMinimized=true should be used instead of WindowState=Minimized prior to the window being shown.");
            }

            // Initialize here. isFullScreenTabModeWatcherBehavior will soon sent notification of the current value if its IsEnabled property is true.
            _previousWindowState = WindowState;

            // Applies the current full-screen flag at once, so a window that loads in full-screen
            // mode is maximized and its buttons are set.
            HandleFullScreenTabMode();

            // MoveWindowHelper doesn't apply to TabWindow, but may be true on other windows that use this code.
            if (!MoveWindowHelper.GetIsMoveWindowHelperWindow(this))
            {
                _waitingForMoveWindowHelper = false;
                UpdateIsWindowReady();
            }
        }
        
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Assumes Window_Loaded ran first, since the helper is only created there.
            keyUpDownHelper.UnregisterWindow(this);
            keyUpDownHelper = null;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Base close handling runs before the messenger, view-model and underlay registrations
            // are removed.
            base.OnClosed(e);
            Messenger.Default.Unregister(this);
            ViewModel?.UnregisterWindow(MessengerToken);
            _underlayWindowProxy?.Dispose();
        }

        private void CloseWindowMessageReceived(CloseWindowMessage msg)
        {
            // Close messages may arrive on any thread, so closing is marshalled to this window's
            // dispatcher; exceptions from Close are logged at debug level and not rethrown.
            DispatcherWrapper.Invoke(() =>
                                     {
                                         try
                                         {
                                             Close();
                                         }
                                         catch (Exception e)
                                         {
                                             Log.DebugException(e);
                                         }
                                     }, Dispatcher);
        }

        #region public functions
        
        /// <summary>
        /// Marshals to the dispatcher when needed, so other threads can read the view model;
        /// returns null when the DataContext is not a TabWindowViewModel.
        /// </summary>
        public TabWindowViewModel ViewModel =>
            DispatchHelper.DispatchIfNeeded(Dispatcher, () =>
                                                        {
                                                            return DataContext as TabWindowViewModel;
                                                        });

        public void DisplayDockIndicator(PrimeDockPosition side)
        {
            // The adorner is kept in a field so HideDockIndicator can remove the same instance
            // later.
            _adornerLayer = AdornerLayer.GetAdornerLayer(root);
            _primeDockIndicatorAdorner = new DockIndicatorAdorner(root, side);
            _adornerLayer.Add(_primeDockIndicatorAdorner);
        }

        public void HideDockIndicator()
        {
            // Safe to call when no indicator is shown; it then only looks up the layer.
            _adornerLayer = AdornerLayer.GetAdornerLayer(root);
            if (_primeDockIndicatorAdorner != null)
            {
                _adornerLayer.Remove(_primeDockIndicatorAdorner);
                _primeDockIndicatorAdorner = null;
            }
        }

        /// <summary>
        /// Moves the prime view into the placeholder and docks it on the given side; any position
        /// other than LEFT or RIGHT throws ArgumentException. A null view model stops the method
        /// before the position and size change.
        /// </summary>
        public void PlacePrime(PrimeView primeView, PrimeDockPosition position, bool doWindowRepositionLogic = true)
        {
            var primeWidth = primeView.ActualWidth;

            primePlaceholder.Child = primeView;

            if (position == PrimeDockPosition.LEFT)
            {
                DockPanel.SetDock(primePlaceholder, Dock.Left);
            }
            else if (position == PrimeDockPosition.RIGHT)
            {
                DockPanel.SetDock(primePlaceholder, Dock.Right);
            }
            else
            {
                throw new ArgumentException("PrimeDockPosition.NONE is an invalid value for this function.");
            }

            var vm = ViewModel;
            if (vm == null)
            {
                Log.Warn("Couldn't place Prime. Probably because we are closing the window.");
                return;
            }

            vm.PrimeDockPosition = position;

            // Maximized windows keep their size; otherwise the window grows by the prime width
            // and, when docking left, shifts left so the existing content stays in place.
            if (doWindowRepositionLogic)
            {
                // Calculate the new width
                if (WindowState != WindowState.Maximized)
                {
                    // Adjust left of the window to new position if prime docking left
                    if (position == PrimeDockPosition.LEFT)
                    {
                        // With primeWidth 300, Left moves by 300 + (-5) + 0 = 295 to the left.
                        Left -= primeWidth + WIDTH_OFFSET_WHEN_PRIME_DOCKED + LEFT_OFFSET_WHEN_DOCKING_PRIME_LEFT;
                    }

                    // Set the width of the window based on existing window width + prime width - defined offset
                    var newWidth = Width + primeWidth + WIDTH_OFFSET_WHEN_PRIME_DOCKED;
                    var screen = GetScreen().Screen;
                    if (screen != null)
                    {
                        if (newWidth > screen.WorkingArea.Width)
                        {
                            newWidth = screen.WorkingArea.Width;
                        }
                    }

                    Width = newWidth;
                }
            }

            PrimeDockPositionChanged();
        }

        /// <summary>
        /// Returns false and changes nothing when the view is not the one docked here; otherwise it
        /// undocks it, narrows the window and resets the dock position to NONE.
        /// </summary>
        public bool RemovePrime(PrimeView primeView)
        {
            if (primePlaceholder.Child == primeView)
            {
                if (ActualWidth > 0)
                {
                    if (primeView.ActualWidth > 0)
                    {
                        // Inverse of PlacePrime's growth: 1295 - 300 - (-5) = 1000; the width is
                        // only set when both widths were laid out and the result is positive.
                        var newWidth = this.ActualWidth - primeView.ActualWidth - WIDTH_OFFSET_WHEN_PRIME_DOCKED;
                        if (newWidth > 0)
                        {
                            Width = newWidth;
                        }
                    }
                }

                primePlaceholder.Child = null;
                if (ViewModel != null)
                {
                    ViewModel.PrimeDockPosition = PrimeDockPosition.NONE;
                }

                PrimeDockPositionChanged();

                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Both the messenger token and Id come from GetHashCode, so they always hold the same
        /// value for a window.
        /// </summary>
        public object MessengerToken => GetHashCode();
        public int Id => GetHashCode();

        Window ILayer.Window
        {
            get { return this; }
        }

        public ContentControl DockableWindowContent
        {
            get { return dockableWindowContent; }
        }

        private void HandleSelectedTabChangedEvent(object sender, RoutedEventArgs e)
        {
            // The selected tab reaches the sync playback bar; OriginalSource that is not a
            // TabViewModel yields null there.
            UpdateWhenSelectedTabChanges(e.OriginalSource as TabViewModel);
        }

        public void UpdateWhenSelectedTabChanges(TabViewModelBase tabViewModel)
        {
            // A tab view model that is not a TabViewModel sets the current tab to null.
            SyncPlaybackBarViewModel.CurrentTabViewModel = tabViewModel as TabViewModel;
        }

        public TabWindowCloseReason CloseReason { get; set; }

        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Closes the window while indicating the close reason.
        /// </summary>
        public void CloseWindow()
        {
            // Nothing happens unless the close command can execute; the reason and user-close flag
            // are set before closing so close handlers can see them.
            if (SystemCommands.CloseWindowCommand.CanExecute(null, this))
            {
                CloseReason = TabWindowCloseReason.TAB_CLOSE_BUTTON;
                IsUserControlledClose = true;
                SystemCommands.CloseWindow(this);
            }
        }

        private void CloseApplicationButton_Click(object sender, RoutedEventArgs e)
        {
            if (SystemCommands.CloseWindowCommand.CanExecute(null, this))
            {
                // Same as CloseWindow but records the window close button as the reason.
                CloseReason = TabWindowCloseReason.WINDOW_CLOSE_BUTTON;
                IsUserControlledClose = true;
                SystemCommands.CloseWindow(this);
            }
        }

        protected override void ExecuteCloseWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            // Reason for the close command: prime docked right means WINDOW_CLOSE_BUTTON, any
            // other dock position TAB_CLOSE_BUTTON, and no view model OTHER.
            if (ViewModel != null)
            {
                if (ViewModel.PrimeDockPosition == PrimeDockPosition.RIGHT)
                {
                    CloseReason = TabWindowCloseReason.WINDOW_CLOSE_BUTTON;
                }
                else
                {
                    CloseReason = TabWindowCloseReason.TAB_CLOSE_BUTTON;
                }
            }
            else
            {
                CloseReason = TabWindowCloseReason.OTHER;
            }

            base.ExecuteCloseWindowCommand(target, e);
        }

        public PrimeDockPosition PrimeDockPosition
        {
            get
            {
                // Reports NONE while there is no view model, such as during closing.
                if (ViewModel != null)
                {
                    return ViewModel.PrimeDockPosition;
                }
                return PrimeDockPosition.NONE;
            }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.PrimeDockPosition = value;
                }
                // Runs even without a view model, so the buttons are recomputed from the current
                // state.
                HandleWindowButtons();
            }
        }

        public bool ShowMaximized { get; set; }

        public bool ShowMinimized { get; set; }

        public SyncPlaybackBarViewModel SyncPlaybackBarViewModel 
            => syncPlaybackBar.DataContext as SyncPlaybackBarViewModel;

        public void BindingToWatchChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Full-screen changes made while Window_StateChanged is clearing the mode are ignored;
            // plug-in count changes refresh the running plug-ins.
            if (ReferenceEquals(sender, isFullScreenTabModeWatcherBehavior) && !_ignoreIsFullScreenTabModeChanges)
            {
                HandleFullScreenTabMode();
            }
            else if (ReferenceEquals(sender, pluginCountWatcherBehavior))
            {
                // The event args are passed on as the command parameter; nothing runs when there
                // is no view model.
                ViewModel?.SelectedTabPluginCountChangedCommand.Execute(e);
            }
        }

        /// <summary>
        /// Called on load and on every full-screen flag change not caused by Window_StateChanged.
        /// It first pushes the ignore deadline one second ahead, so state changes made by its own
        /// maximize or restore do not clear the flag again.
        /// </summary>
        private void HandleFullScreenTabMode()
        {
            Log.DebugFormat3("\"{0}\": IsFullScreenTabMode={1}, previousWindowState={2}",
                             Title, IsFullScreenTabMode, _previousWindowState);

            _ignoreWindowStateChangesUntil = DateTime.UtcNow.AddMilliseconds(IGNORE_WINDOW_STATE_CHANGE_DELAY_MS);

            // Without a view model only the log entry and the deadline change take effect.
            if (ViewModel != null)
            {
                if (IsFullScreenTabMode)
                {
                    // Save the window state for restoration later.
                    _previousWindowState = WindowState;

                    HandleWindowButtons();

                    // Maximize the window.
                    this.MaximizeWindow();
                    // Focus follows maximizing so the full-screen window receives keyboard input.
                    Focus();
                }
                else
                {
                    // Buttons are recomputed before restoring, after the flag has already gone
                    // false.
                    RestoreWindowButtons();

                    // Restore the window state by whatever means Phoenix deems best.
                    if (_previousWindowState == WindowState.Maximized)
                    {
                        this.MaximizeWindow();
                    }
                    else
                    {
                        RestoreWindow();
                    }
                }
            }
        }

        private void RestoreWindowButtons()
        {
            // Same computation as HandleWindowButtons, which reads the current flags.
            HandleWindowButtons();
        }

        private void HandleWindowButtons()
        {
            var isFullScreenTabMode = IsFullScreenTabMode;
            var isSharedDisplayMode = (DataContext as TabWindowViewModel)?.IsSharedDisplayMode ?? false;
            var isPrimeAlwaysDocked = PrimeDockPosition == PrimeDockPosition.RIGHT;
            // Full-screen and shared display mode both lock the window buttons; close stays
            // allowed only in full-screen with the prime docked right. For example, shared display
            // mode outside full-screen disables all four buttons.
            var buttonsDisabled = isFullScreenTabMode || isSharedDisplayMode;

            this.IsWindowClosable = !buttonsDisabled || (isFullScreenTabMode && isPrimeAlwaysDocked);
            this.IsWindowMinimizable = !buttonsDisabled;
            this.IsWindowMaximizable = !buttonsDisabled;
            this.IsWindowRestorable = !buttonsDisabled;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                // Readiness is rechecked on every state change, which is how a window that loaded
                // minimized becomes ready once it is shown.
                UpdateIsWindowReady();

                // We need to catch the scenario where a window is minimized or restored through a means
                // other than the window buttons range.  Windows Aero Snap becoming disabled has been
                // reported as an example.  If that model is in full screen tab mode and exits full screen
                // tab mode as a result, it cannot then be returned to full screen tab mode because of the
                // restricted window buttons in said mode.  Therefore, we must clear the flag either
                // in the ViewModel or local behavior.
                if ((DateTime.UtcNow > _ignoreWindowStateChangesUntil) &&
                    IsFullScreenTabMode &&
                    WindowState != WindowState.Maximized)
                {
                    _ignoreIsFullScreenTabModeChanges = true;
                    try
                    {
                        ViewModel.IsFullScreenTabMode = false;
                        RestoreWindowButtons();
                        // Forces commands to re-query CanExecute, since the button rules changed
                        // outside normal input.
                        CommandManager.InvalidateRequerySuggested();
                    }
                    finally
                    {
                        // Reset in finally so a throwing setter cannot leave full-screen
                        // notifications ignored.
                        _ignoreIsFullScreenTabModeChanges = false;
                    }
                }
            }
        }

        public bool IsFullScreenTabMode
        {
            // False whenever there is no view model.
            get { return ViewModel != null && ViewModel.IsFullScreenTabMode; }
        }

        private void Window_DragEnter(object sender, DragEventArgs e)
        {
            // Drag enter and drop go to the shared manager, passing this window as the target.
            _dragDropManagerProvider.Value.HandleDragEnter(this, e);
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            _dragDropManagerProvider.Value.HandleDrop(this, e);
        }

        private void TabWindow_OnCollabTabChanged(object sender, DataTypes.CollabTab.CollabTabChangedArgs args)
        {
            // Null-conditional calls make this a no-op when there is no playback bar view model or
            // current tab.
            SyncPlaybackBarViewModel?.CurrentTabViewModel?.ProcessSendCollabTabNotification();
        }

        public void MoveWindowHelperCompleted()
        {
            _waitingForMoveWindowHelper = false;
            UpdateIsWindowReady();
        }

        private void UpdateIsWindowReady()
        {
            // Readiness is set at most once: only after load, after the move helper is done, with
            // a tab container view model present, not yet ready and not minimized.
            if (IsLoaded && !_waitingForMoveWindowHelper &&
                ViewModel != null && ViewModel.TabCVM != null &&
                !ViewModel.TabCVM.IsTabWindowReady && WindowState != WindowState.Minimized)
            {
                // We don't know for sure that the window actually becomes ready here, but we don't have a direct way to know
                // unless we move the underlay code out of the sizechange event handler.  It's just fine for the value to switch
                // to true before the window is actually ready.
                ViewModel.TabCVM.IsTabWindowReady = true;
            }
        }

        public override string ToString()
        {
            try
            {
                // Produces text such as "Tab 1": (10.0,20.0) 800.0x600.0 Normal; any exception is
                // logged and the base string is returned.
                return string.Format("\"{0}\": ({1:F1},{2:F1}) {3:F1}x{4:F1} {5}",
                                     Title,
                                     Left, Top, Width, Height, WindowState);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return base.ToString();
        }

        public ScreenWrapper GetScreen()
        {
            return this.GetScreenWrapper();
        }
        
        /// <summary>
        /// Adds a new tab to the tab collection.
        /// </summary>
        /// <param name="serDataSources">DataSource to use with created cells.</param>
        /// <param name="layout">The cell grid definition to use for the cells.</param>
        /// <param name="playbackState"></param>
        public TabViewModelBase AddTab(IList<Serenity.Interfaces.ISerDataSource> serDataSources,
                                       Serenity.Interfaces.Custom.ISerCellGridDefinition layout,
                                       TabCellsPlaybackState playbackState = null)
        {
            // Returns null without adding a tab when no tab container view model is found.
            return GetTabContainerViewModel()?.AddTab(serDataSources, layout, playbackState);
        }

        public void SetSelectedTabViewModel(TabViewModelBase tvm)
        {
            var container = GetTabContainerViewModel();
            if (container != null)
            {
                // Does nothing when no tab container view model is found.
                container.SelectedTabViewModel = tvm;
            }
        }

        internal TabContainerViewModelBase GetTabContainerViewModel()
        {
            return TabExtensions.GetTabContainerViewModel(this);
        }

        private void PrimeDockPositionChanged()
        {
            // Video positions are updated first, then the buttons, because docking right changes
            // whether the window stays closable in full-screen mode.
            this.UpdateVideoPositions();
            HandleWindowButtons();
        }
    }
}
