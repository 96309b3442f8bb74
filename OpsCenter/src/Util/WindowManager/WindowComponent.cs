/*
 * Finds and manipulates the session's open windows, all read from the Windows map in
 * WindowManagerStateInfo. Lookups filter that map by window type, and ordering sorts it by each
 * window's int value, highest first. CloseOpenedWindows sends a snapshot of one type's windows
 * through the shutdown manager. Once closing is approved, it marks each window so its own close
 * guards let it go, closes it, and optionally tears down its view model. Other members handle
 * geometry: moving and resizing from a saved context, reading a window's on-screen rectangle and
 * finding the screen under the cursor.
 */
using Humanizer;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using static Dranetia.Phoenix.Common.Extensions.VisualExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class WindowComponent : IWindowComponent
    {
        private readonly IShutdownManager _shutdownManager;
        private readonly WindowManagerStateInfo _stateInfo;

        public WindowComponent(IShutdownManager shutdownManager, WindowManagerStateInfo stateInfo)
        {
            _shutdownManager = shutdownManager;
            _stateInfo = stateInfo;
        }

        /// <summary>
        /// Windows with the highest stored value come first; a window missing from the map is not
        /// returned even if it is open.
        /// </summary>
        public IEnumerable<Window> GetSortedWindows()
        {
            return _stateInfo.Windows.OrderByDescending(p => p.Value).Select(p => p.Key);
        }

        /// <summary>
        /// Returns a new list, so callers can keep iterating it while windows close and the map
        /// changes.
        /// </summary>
        public IList<TWindow> GetOpenedWindows<TWindow>() where TWindow : Window
        {
            return _stateInfo.Windows.Keys.OfType<TWindow>().ToList();
        }

        public void ActivateTopMostWindows()
        {
            // Only the first modal HighVisibilityDialog among all application windows is
            // activated; if none is open, nothing happens.
            var modalWindow = Application.Current.Windows.OfType<HighVisibilityDialog>().FirstOrDefault(w => w.IsModal);

            modalWindow?.Activate();
        }

        public void MoveAndResizeWindow(Window window, WindowContext windowContext, bool minimizeIfOffScreen = false)
        {
            var moveWindowHelper = new MoveWindowHelper(window, minimizeIfOffScreen);

            moveWindowHelper.MoveAndResizeWindow(windowContext.Left, windowContext.Top, windowContext.Width, windowContext.Height);
        }

        /// <summary>
        /// The window list is taken once, before the request, so windows opened later are not
        /// included. RequestClose calls back with whether closing may proceed, and the
        /// TaskCompletionSource carries that answer out, so the method returns only after the
        /// callback has run. AlertsBannerWindow and PrimeWindow get AllowClose set before Close is
        /// called.
        /// </summary>
        public async Task CloseOpenedWindows<TWindow>(bool performCleanup) where TWindow : Window
        {
            var task = new TaskCompletionSource<bool>();

            var windows = GetOpenedWindows<TWindow>();

            await _shutdownManager.RequestClose(windows, success =>
            {
                if (success)
                {
                    windows.ForEach(window =>
                    {
                        // If the window is a ThemedWindow, we need to let it know that this is a system-controlled close (otherwise it will refuse to be closed).
                        if(window is ThemedWindow)
                        {
                            (window as ThemedWindow).IsSystemControlledClose = true;
                        }

                        if (window is AlertsBannerWindow)
                        {
                            (window as AlertsBannerWindow).AllowClose = true;
                        }

                        if (window is TabWindow)
                        {
                            // If we are closing a TabWindow, set the close reason to OTHER, so that it 
                            // can free up its BufferIdleMonitor
                            (window as TabWindow).CloseReason = TabWindowCloseReason.OTHER;
                        }

                        if(window is PrimeWindow)
                        {
                            (window as PrimeWindow).AllowClose = true;
                        }

                        try
                        {
                            // An InvalidOperationException from Close is taken as the window
                            // already closing; it is logged and the cleanup below still runs.
                            window.Close();
                        }
                        catch (InvalidOperationException)
                        {
                            Log.Warn("Window was already closing.");
                        }

                        // Cleanup runs on the window and on its DataContext when either implements
                        // ICleanup; then the DataContext is cleared and child elements are cleaned
                        // up.
                        if (performCleanup)
                        {
                            if (window is GalaSoft.MvvmLight.ICleanup)
                            {
                                (window as GalaSoft.MvvmLight.ICleanup).Cleanup();
                            }

                            if (window.DataContext is GalaSoft.MvvmLight.ICleanup)
                            {
                                ((GalaSoft.MvvmLight.ICleanup)window.DataContext).Cleanup();
                            }

                            window.DataContext = null;
                            window.CleanupChildren();
                        }
                    });

                    task.TrySetResult(true);
                }
                else
                {
                    task.TrySetResult(false);
                }
            }, false);
            await task.Task;
        }

        /// <summary>
        /// Position comes from the WPF Window's non-public _actualLeft and _actualTop fields, read
        /// by reflection; size comes from ActualWidth and ActualHeight. All four values are
        /// narrowed from double to float.
        /// </summary>
        public RectangleF GetWindowRect(Window window)
        {
            var actualLeftField = typeof(Window).GetField("_actualLeft", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var actualTopField = typeof(Window).GetField("_actualTop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            double windowX = (double)actualLeftField.GetValue(window);
            double windowY = (double)actualTopField.GetValue(window);
            return new RectangleF((float)windowX, (float)windowY, (float)window.ActualWidth, (float)window.ActualHeight);
        }

        public ScreenWrapper GetCursorScreen()
        {
            // Returns the WinForms screen that contains the current cursor position, wrapped in a
            // ScreenWrapper.
            return new ScreenWrapper(System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position));
        }

        public IEnumerable<TWindow> GetSortedWindows<TWindow>()
        {
            // Filters the sorted sequence by type and keeps its order.
            return GetSortedWindows().OfType<TWindow>();
        }

        /// <summary>
        /// Returns the first open TabWindow whose TabWindowViewModel holds the given tab view model
        /// in TabCVM.TabViewModels, or null when no window does or a window's DataContext is not a
        /// TabWindowViewModel.
        /// </summary>
        public Window GetParentWindowOrNull(TabViewModelBase tabViewModel)
        {
            Window window = null;

            // Search within TabWindows
            foreach (Window tabWindow in GetOpenedWindows<TabWindow>())
            {
                if (tabWindow is TabWindow)
                {
                    var tabWindowViewModel = (tabWindow as TabWindow).DataContext as TabWindowViewModel;

                    if (tabWindowViewModel != null &&
                        tabWindowViewModel.TabCVM.TabViewModels.Contains(tabViewModel))
                    {
                        window = tabWindow;
                        break;
                    }
                }
                else if (tabWindow is FullScreenWindow)
                {
                    var tabView = (TabView)(tabWindow as FullScreenWindow).FullScreenWindowContent.Content;
                    if (tabView != null && tabView.DataContext == tabViewModel)
                    {
                        window = tabWindow;
                        break;
                    }
                }
            }

            return window;
        }
    }
}
