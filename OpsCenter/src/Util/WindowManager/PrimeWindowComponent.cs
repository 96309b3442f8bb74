using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab.Messages;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Creates and positions the floating clock/command window and relays its moves, resizes and
    /// state changes as workspace-dirty messages.
    /// </summary>
    public class PrimeWindowComponent : IPrimeWindowComponent
    {
        // Injected Dependencies
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly IWindowZIndexComponent _windowZIndexComponent;
        private readonly IWindowComponent _windowComponent;
        private readonly IApplicationLifecycle _appLifecycleComponent;
        private readonly IWindowEventsComponent _windowEventsComponent;
        private readonly Lazy<IPrimeDockManager> _primeDockManager;

        public PrimeWindowComponent(WindowManagerStateInfo stateInfo,
            IWindowZIndexComponent windowZIndexComponent,
            IWindowComponent windowComponent,
            IApplicationLifecycle appLifecycleComponent,
            IWindowEventsComponent windowEventsComponent,
            Lazy<IPrimeDockManager> primeDockManager)
        {
            _stateInfo = stateInfo;
            _windowZIndexComponent = windowZIndexComponent;
            _windowComponent = windowComponent;
            _appLifecycleComponent = appLifecycleComponent;
            _windowEventsComponent = windowEventsComponent;
            _primeDockManager = primeDockManager;
        }

        /// <summary>
        /// Position and height passed in win over the saved settings; the width is not restored and
        /// goes to MoveAndResizeWindow as zero.
        /// </summary>
        public PrimeWindow NewPrimeWindow(Point? windowPosition, double? height)
        {
            var primeWindow = new PrimeWindow(_stateInfo.PrimeView)
            {
                Owner = Application.Current.MainWindow
            };

            primeWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            primeWindow.LocationChanged += PrimeWindow_LocationChanged;
            primeWindow.SizeChanged += PrimeWindow_SizeChanged;
            primeWindow.StateChanged += PrimeWindow_StateChanged;

            primeWindow.Activated += (o, e) => _windowComponent.ActivateTopMostWindows();
            primeWindow.Closed += (s, e) =>
            {
                // A zero-sized window would save a size that cannot be restored, so the settings
                // are only written when both sides are positive.
                if (primeWindow.Height > 0 && primeWindow.Width > 0)
                {
                    Settings.Default.PrimeWindowTop = primeWindow.Top;
                    Settings.Default.PrimeWindowLeft = primeWindow.Left;
                    Settings.Default.PrimeWindowHeight = primeWindow.Height;
                    Settings.Default.Save();
                }

                // A close that neither the user nor the system requested ends the whole
                // application, so this window must be closed with one of those flags set.
                if (!primeWindow.IsUserControlledClose && !primeWindow.IsSystemControlledClose)
                {
                    // The splash screen was closed, or something else caused the window to close unexpectedly
                    _appLifecycleComponent.ShutdownApplication();
                }
                else if (primeWindow.IsUserControlledClose)
                {
                    //not cleaning this up could cause logout to be called twice for standard windows, once by clicking the logout button, and a second time
                    //when the command is re-run on the next activate
                    primeWindow.IsUserControlledClose = false;
                }
            };


            // A new standalone window always starts as floating, whatever dock position the view
            // model held before.
            _stateInfo.PrimeViewModel.IsDockedInTabWindow = PrimeDockPosition.PRIMEDOCK_FLOATING;

            // Default the initial size and location to that from the user settings
            var left = Settings.Default.PrimeWindowLeft;
            var top = Settings.Default.PrimeWindowTop;
            var windowHeight = Settings.Default.PrimeWindowHeight;

            // Override the locations with the passed-in args
            if (windowPosition != null)
            {
                left = windowPosition.Value.X;
                top = windowPosition.Value.Y;
            }
            if (height != null)
            {
                windowHeight = height.Value;
            }

            // Passed as the width; only the top, left and height are restored.
            const double DELTA = 0;

            // int.MinValue marks a saved position that was never set, so the window is centred
            // instead, e.g. on first run or when the height is 0.
            if (left != int.MinValue && top != int.MinValue && windowHeight > 0)
            {
                CommonGlobalWindowManager.MoveAndResizeWindow(primeWindow, left, top, DELTA, windowHeight);
            }
            else
            {
                primeWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // Don't show the system clock or else it will display on the main monitor and stay there even after restoring to the remote monitor.
            if (!_stateInfo.IsSharedDisplayMode)
            {
                primeWindow.Show();
                primeWindow.Activate(); // Bring the System Clock into focus above the splash screen
            }

            // Registered only after Show, so in shared-display mode the window is tracked and set
            // as the dock manager's current window without being shown.
            _windowZIndexComponent.MonitorWindowZIndexChanges(primeWindow);
            _primeDockManager.Value.PrimeCurrentWindow = primeWindow;
            return primeWindow; // Allow the caller to know what window was just instantiated without getting it from the list of instatiated windows.
        }

        private void PrimeWindow_StateChanged(object sender, EventArgs e)
        {
            _windowComponent.ActivateTopMostWindows();

            Messenger.Default.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        private void PrimeWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Messenger.Default.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        private void PrimeWindow_LocationChanged(object sender, EventArgs e)
        {
            Messenger.Default.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        /// <summary>
        /// Moves the first open clock window onto the monitor described by windowContext and
        /// focuses it; returns null when none is open.
        /// </summary>
        public PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext)
        {
            // get the primeWindow
            IList<PrimeWindow> openedWindows = _windowComponent.GetOpenedWindows<PrimeWindow>();
            if (openedWindows == null || openedWindows.Count == 0)
            {
                return null;
            }

            PrimeWindow primeWindow = openedWindows.First();
            if (primeWindow == null)
            {
                return null;
            }

            // move the Prime to the correct monitor
            if (windowContext.Height > 0 && windowContext.Width > 0)
            {
                _windowComponent.MoveAndResizeWindow(primeWindow, windowContext, false);
            }

            primeWindow.Focus();
            return primeWindow;
        }
    }
}
