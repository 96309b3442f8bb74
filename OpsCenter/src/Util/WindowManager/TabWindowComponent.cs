/*
 * Creates and tracks the floating tab windows that hold tab containers, and reacts to their window
 * events. NewTabWindow builds a window through ConstructTabWindow, which wires the event handlers
 * and adds the window to a registered set. ConstructTabWindow also registers the window for
 * z-order monitoring and with the orchestrator; NewTabWindow then fills it with the located view,
 * places it and can show it. Moves, resizes, state changes, loads and closes send messenger
 * notifications that mark the active workspace dirty or request a monitor-layout update. Closing
 * may be cancelled to prompt for exit, or to pass the close to the shutdown manager. On Closed,
 * the handlers are detached and the window leaves the registered set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using static Dranetia.Phoenix.Common.Extensions.VisualExtensions;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class TabWindowComponent : ITabWindowComponent
    {
        private readonly IViewManager _viewManager;
        private readonly IShutdownManager _shutdownManager;
        private readonly Tucson.Core.IOrchestrator _orchestrator;
        /// <summary>
        /// A window is added in ConstructTabWindow and removed in TabWindow_Closed, so this holds
        /// the windows built here that have not yet raised Closed.
        /// </summary>
        private readonly HashSet<TabWindow> _registeredWindows = new HashSet<TabWindow>();

        // Injected Dependencies
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly IWindowZIndexComponent _windowZIndexComponent;
        private readonly IWindowEventsComponent _windowEventsComponent;
        private readonly IWindowComponent _windowComponent;
        private readonly IApplicationLifecycle _appLifecycleComponent;
        private readonly Lazy<IPrimeDockManager> _primeDockManager;
        private readonly INavigationManager _navigationManager;
        private readonly IMessenger _messenger;

        public TabWindowComponent(IViewManager viewManager,
                                    IShutdownManager shutdownManager,
                                    Tucson.Core.IOrchestrator orchestrator,
                                    WindowManagerStateInfo stateInfo,

                                    IWindowZIndexComponent windowZIndexComponent,
                                    IWindowEventsComponent windowEventsComponent,
                                    IWindowComponent windowComponent,
                                    IApplicationLifecycle appLifecycleComponent,
                                    Lazy<IPrimeDockManager> primeDockManager,
                                    INavigationManager navigationManager,
                                    IMessenger messenger)
        {
            _viewManager = viewManager;
            _shutdownManager = shutdownManager;
            _orchestrator = orchestrator;

            _stateInfo = stateInfo;
            _windowZIndexComponent = windowZIndexComponent;
            _windowEventsComponent = windowEventsComponent;
            _windowComponent = windowComponent;
            _appLifecycleComponent = appLifecycleComponent;
            _primeDockManager = primeDockManager;
            _navigationManager = navigationManager;
            _messenger = messenger;
        }

        /// <summary>
        /// Marks the workspace dirty first, then builds the window, fills it with the view located
        /// for TViewModel, and moves and resizes it. When show is false the window is placed but
        /// stays hidden, and the context's WindowState is not applied.
        /// </summary>
        public TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show)
            where TViewModel : SeViewModelBase
        {
            _messenger.Send(new ActiveWorkspaceIsDirtyMessage());

            var tabWindow = ConstructTabWindow();
            // The explicit cast throws InvalidCastException if the located view is not a
            // ContentControl.
            tabWindow.DockableWindowContent.Content = (ContentControl)_viewManager.Locate<TViewModel>(windowContext.ViewModelContext);

            _windowComponent.MoveAndResizeWindow(tabWindow, windowContext, true);
            if (show)
            {
                tabWindow.Show();
                // Applied after Show. The context's WindowState value is cast straight to the WPF
                // enum, so it must use the same numbering.
                tabWindow.WindowState = (WindowState)windowContext.WindowState;
            }

            // TabCVM is linked only when the data context is a TabWindowViewModel and the content
            // is a TabContainerViewBase whose data context is a TabContainerViewModelBase.
            // Otherwise TabCVM is left unchanged.
            var tabWindowViewModel = tabWindow.DataContext as TabWindowViewModel;
            if (tabWindowViewModel != null)
            {
                var content = tabWindow.DockableWindowContent.Content as TabContainerViewBase;
                if (content != null)
                {
                    tabWindowViewModel.TabCVM = content.DataContext as TabContainerViewModelBase;
                }
            }

            return tabWindow;
        }

        private TabWindow ConstructTabWindow()
        {
            var tabWindow = new TabWindow
            {
                Owner = Application.Current.MainWindow,
            };

            // Every handler attached here is detached in TabWindow_Closed. A handler added here
            // without a matching removal there stays subscribed after the window closes.
            tabWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            tabWindow.Closing += TabWindow_Closing;
            tabWindow.LocationChanged += TabWindow_LocationChanged;
            tabWindow.SizeChanged += TabWindow_SizeChanged;
            tabWindow.StateChanged += TabWindow_StateChanged;
            tabWindow.Activated += TabWindow_Activated;
            tabWindow.Closed += TabWindow_Closed;
            tabWindow.Loaded += TabWindow_Loaded;

            _registeredWindows.Add(tabWindow);

            // New tab windows take activation when they are shown.
            tabWindow.ShowActivated = true;

            _windowZIndexComponent.MonitorWindowZIndexChanges(tabWindow);
            _orchestrator.Register((ILayer)tabWindow);

            return tabWindow;
        }

        private void TabWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _messenger.Send(new UpdateMonitorsLayoutMessage());
        }

        /// <summary>
        /// Activation re-applies the topmost windows before asking for a monitor-layout update.
        /// </summary>
        private void TabWindow_Activated(object sender, EventArgs e)
        {
            _windowComponent.ActivateTopMostWindows();
            _messenger.Send(new UpdateMonitorsLayoutMessage());
        }

        /// <summary>
        /// Detaches everything ConstructTabWindow attached and removes the window from the
        /// registered set. A layout update is sent only when the close reason is not OTHER. The
        /// finally block resets CloseReason to OTHER even if a step above throws, so a later close
        /// starts from the default reason.
        /// </summary>
        private void TabWindow_Closed(object sender, EventArgs e)
        {
            var tabWindow = sender as TabWindow;
            if (tabWindow == null)
            {
                return;
            }

            try
            {
                tabWindow.Closed -= _windowEventsComponent.ChildWindow_Closed;
                tabWindow.Closing -= TabWindow_Closing;
                tabWindow.LocationChanged -= TabWindow_LocationChanged;
                tabWindow.SizeChanged -= TabWindow_SizeChanged;
                tabWindow.StateChanged -= TabWindow_StateChanged;
                tabWindow.Activated -= TabWindow_Activated;
                // Removing this handler while it is running is allowed; the current invocation
                // still completes.
                tabWindow.Closed -= TabWindow_Closed;
                tabWindow.Loaded -= TabWindow_Loaded;

                _registeredWindows.Remove(tabWindow);

                if (tabWindow.CloseReason != TabWindowCloseReason.OTHER)
                {
                    _messenger.Send(new UpdateMonitorsLayoutMessage());
                }
            }
            finally
            {
                if (tabWindow != null)
                {
                    tabWindow.CloseReason = TabWindowCloseReason.OTHER;
                }
            }
        }

        private void TabWindow_StateChanged(object sender, EventArgs e)
        {
            _windowComponent.ActivateTopMostWindows();

            _messenger.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        /// <summary>
        /// Moves made while IsDragging is set are ignored. Otherwise the workspace is marked dirty,
        /// and the monitor layout is refreshed only if the window is visible.
        /// </summary>
        private void TabWindow_LocationChanged(object sender, EventArgs e)
        {
            var tabWindow = (TabWindow)sender;

            if (tabWindow == null || tabWindow.IsDragging)
            {
                return;
            }

            _messenger.Send(new ActiveWorkspaceIsDirtyMessage());

            if (tabWindow.IsVisible)
            {
                _messenger.Send(new UpdateMonitorsLayoutMessage());
            }
        }

        private void TabWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _messenger.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        /// <summary>
        /// The steps run in this order: mark the workspace dirty, possibly cancel to prompt for
        /// exit, undock a prime view held in this window, and move the cell selection elsewhere.
        /// The method then either cancels and hands the close to the shutdown manager, or notifies
        /// and cleans up the active tab view model and the child visuals.
        /// </summary>
        private void TabWindow_Closing(object sender, CancelEventArgs e)
        {
            _messenger.Send(new ActiveWorkspaceIsDirtyMessage());

            var tabWindow = sender as TabWindow;
            var tabViewModel = tabWindow.ViewModel;

            if (tabViewModel != null)
            {
                var windowCloseReason = tabWindow.CloseReason;
                // Example: the reason is OTHER, the prime view is docked here and no login or
                // logout is under way. In that case the close is cancelled and an exit prompt is
                // queued instead.
                if (windowCloseReason == TabWindowCloseReason.OTHER && tabViewModel.IsPrimeDockedHere && !_stateInfo.UserLoginLogoutOperation)
                {
                    e.Cancel = true;

                    // The prompt to exit dialog will cause its owning tab window to close if canceled. Calling this from the Closing event will cause a reentrant crash.
                    tabWindow.Dispatcher.InvokeAsync(() =>
                    {
                        _appLifecycleComponent.PromptToExitApplication(tabWindow);
                    });
                    return;
                }
            }

            // Skipped during login/logout and during app exit. Otherwise, a prime view docked in
            // this window is moved to its own standalone window before this window closes.
            if (!_stateInfo.UserLoginLogoutOperation && !_stateInfo.AppExiting && sender is ICanDockPrime)
            {
                var tabWindowDockablePrime = (ICanDockPrime)sender;
                if (_primeDockManager.Value.IsPrimeHere(tabWindowDockablePrime))
                {
                    _primeDockManager.Value.UndockPrimeToStandaloneWindow();
                }
            }
            // Runs before any cleanup, while this window's tab view models are still reachable.
            SelectNewCellWhenCurrentSelectedCellsTabIsClosed(tabWindow);

            // A null anywhere in the chain, or a selected tab that is not a TabViewModel, gives
            // null, which counts as false.
            var isTabWindowTouched = (tabViewModel?.TabCVM?.SelectedTabViewModel as TabViewModel)?.HasPlugin;
            if (isTabWindowTouched ?? false)
            {
                // The close is cancelled and handed to the shutdown manager along with the tab
                // window's view model.
                e.Cancel = true;
                _shutdownManager.RequestClose(tabViewModel);
            }
            else
            {
                // The active tab view model is told its window closed, child visuals are cleaned
                // up, and then the view model is cleaned up unless it already has been.
                var vm = GetTabWindowActiveTabViewModel(tabWindow);
                vm?.TabWindowClosed();

                (sender as Visual).CleanupChildren();
                if (vm != null && !vm.IsCleanedUp)
                {
                    vm.Cleanup();
                }
            }

        }

        private TabViewModelBase GetTabWindowActiveTabViewModel(TabWindow tabWindow)
        {
            if (tabWindow == null)
            {
                return null;
            }

            TabViewModelBase retval = null;
            var content = tabWindow.DockableWindowContent;

            if (content != null)
            {
                var tabContainer = content.Content as TabContainerViewBase;
                if (tabContainer != null)
                {
                    var tabCVM = tabContainer.DataContext as TabContainerViewModelBase;
                    if (tabCVM != null)
                    {
                        retval = tabCVM.SelectedTabViewModel;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Acts only when one of this window's tabs reports a selected cell. It then calls
        /// SelectCell with 0 on the selected tab of the first other tab window, in GetSortedWindows
        /// order, that has a tab container. If no such window exists, the method returns with
        /// nothing selected.
        /// </summary>
        private void SelectNewCellWhenCurrentSelectedCellsTabIsClosed(TabWindow wsWindow)
        {
            var currentViewModel = wsWindow.ViewModel;
            if (currentViewModel == null || currentViewModel.TabCVM == null)
            {
                return;
            }

            foreach (var tabViewModel in currentViewModel.TabCVM.TabViewModels)
            {
                if (tabViewModel.HasSelectedCell)
                {
                    // ToList takes a snapshot of the sorted windows before the loop runs.
                    foreach (var window in _windowComponent.GetSortedWindows().ToList())
                    {
                        var tabWindow = window as TabWindow;
                        if (tabWindow?.ViewModel?.TabCVM != null && window != wsWindow)
                        {
                            var tabContainerViewModelBase = tabWindow.ViewModel.TabCVM;
                            _navigationManager.SelectCell(0, tabContainerViewModelBase.SelectedTabViewModel, false);
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Counts the windows built by this component that have not yet raised Closed.
        /// </summary>
        public int GetRegisteredWindowsCount()
        {
            return _registeredWindows.Count;
        }
    }
}
