/*
 * Keeps track of the one window that hosts the shared PrimeView and moves the view between
 * dockable windows and a floating PrimeWindow. DockPrimeInTabWindow detaches the view from any
 * other host, places it at a resolved side and stores that side in the user preferences.
 * UndockPrimeToStandaloneWindow detaches it and has the window component build a floating window
 * beside the old host. SwapPrimeSide re-docks into the same host, and a logoff message only
 * forgets the host.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.WindowManager;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using System.Windows.Forms;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Prime
{
    public class PrimeDockManager : SeObservableObject, IPrimeDockManager
    {
        /// <summary>
        /// Gap kept from the working-area edges when undocking from a maximized host.
        /// </summary>
        private const double PRIME_UNDOCK_MAXIMIZED_OFFSET = 10;

        /// <summary>
        /// The view's current host, compared by reference; null after undocking and after logoff.
        /// </summary>
        private ICanDockPrime _primeCurrentWindow; 
        private readonly WindowManagerStateInfo _windowManagerStateInfo;
        private readonly IPrimeWindowComponent _primeWindowComponent;
        private readonly IWorkspaceManager _workspaceManager;

        public PrimeDockManager(WindowManagerStateInfo windowManagerStateInfo, IPrimeWindowComponent primeWindowComponent, IWorkspaceManager workspaceManager)
        {
            _windowManagerStateInfo = windowManagerStateInfo;
            _primeWindowComponent = primeWindowComponent;
            _workspaceManager = workspaceManager;

            Messenger.Default.Register<UserLogoffMessage>(this, UserLogoffMessageReceived);

        }

        /// <summary>
        /// Moves the view into dockCandidate, which may already be the host. The steps run in
        /// order: resolve the side, detach from any other host, and shift the old host while
        /// LastPrimeDockPosition still holds the previous side. Then place and activate the view,
        /// and only after that store the new side.
        /// </summary>
        public void DockPrimeInTabWindow(ICanDockPrime dockCandidate, PrimeDockPosition position = PrimeDockPosition.None, bool doWindowRepositionLogic = true)
        {
            // Fallback chain: explicit side, then the candidate's own side, then the stored
            // preference, then Right. Example: no argument, candidate None and no user preferences
            // give Right, so position is never None after this block.
            if (position == PrimeDockPosition.None)
            {
                position = dockCandidate.PrimeDockPosition;

                if (position == PrimeDockPosition.None)
                {
                    position = LastPrimeDockPosition;
                }

                if (position == PrimeDockPosition.None)
                {
                    position = PrimeDockPosition.Right;
                }
            }

            if (PrimeCurrentWindow != null)
            {
                // Skipped when re-docking into the same window, as on a side swap, so PlacePrime
                // only repositions the view; a PrimeWindow host closes itself inside RemovePrime.
                if (PrimeCurrentWindow != dockCandidate)
                {
                    PrimeCurrentWindow.RemovePrime(_windowManagerStateInfo.PrimeView);
                }

                if (doWindowRepositionLogic)
                {
                    //
                    //Logic to fix PRIME and window location.  This is hacky
                    //
                    Window currentWindow = PrimeCurrentWindow as Window;
                    if (currentWindow != null)
                    {
                        if (currentWindow.WindowState != WindowState.Maximized)
                        {
                            // Previously docked left on a non-maximized window: the window moves
                            // right by the view width minus 13. Example: Left 100 and ActualWidth
                            // 400 give 487. A width of 0 skips the move.
                            if (LastPrimeDockPosition == PrimeDockPosition.Left)
                            {
                                if (_windowManagerStateInfo.PrimeView.ActualWidth > 0)
                                {
                                    PrimeCurrentWindow.Left = PrimeCurrentWindow.Left + _windowManagerStateInfo.PrimeView.ActualWidth - 13;
                                }
                            }
                        }
                    }
                }

                // Drops the reference PrimeWindowViewModel registers in its constructor; when the
                // old host was a PrimeWindow, RemovePrime has already closed it and cleaned up
                // that view model.
                PrimeWindowViewModel = null;
            }

            dockCandidate.HideDockIndicator();
            dockCandidate.PlacePrime(_windowManagerStateInfo.PrimeView, position, doWindowRepositionLogic);
            PrimeCurrentWindow = dockCandidate;

            if (_windowManagerStateInfo.PrimeViewModel != null)
            {
                _windowManagerStateInfo.PrimeViewModel.IsDockedInTabWindow = position;
            }

            dockCandidate.Activate();
            // The setter drops None and unchanged values; position is never None here, so only a
            // real change of side is stored and notified.
            LastPrimeDockPosition = position;
            Messenger.Default.Send(new ActiveWorkspaceIsDirtyMessage());
        }

        /// <summary>
        /// Returns a new floating PrimeWindow from the window component after detaching the view.
        /// When the old host is a WPF Window, the new one takes its top and height and sits beside
        /// it. With no host, location and height stay null.
        /// </summary>
        public PrimeWindow UndockPrimeToStandaloneWindow()
        {
            Point? newPrimeWindowLocation = null;
            double? newPrimeWindowHeight = null;

            if (PrimeCurrentWindow != null)
            {
                // A floating PrimeWindow host is returned as is, so no second one is built and no
                // message is sent.
                if (!IsPrimeDocked)
                {
                    PrimeWindow existingPrimeWindow = PrimeCurrentWindow as PrimeWindow;

                    if (existingPrimeWindow != null)
                    {
                        //Original design didn't allow for multiple PRIME windows
                        //So this isn't possible to hit and this is a programmer error
                        return existingPrimeWindow;
                    }
                }

                PrimeCurrentWindow.RemovePrime(_windowManagerStateInfo.PrimeView);

                Window currentWindow = PrimeCurrentWindow as Window;

                if (currentWindow != null)
                {
                    //
                    //Logic to keep window and PRIME position in the same location
                    //
                    newPrimeWindowHeight = currentWindow.Height;

                    //User had PRIME on the left prior to launching standalone
                    if (LastPrimeDockPosition == PrimeDockPosition.Left)
                    {
                        // Starts 7 left of the host; the non-maximized branch below then pushes
                        // the host right.
                        newPrimeWindowLocation = new Point(currentWindow.Left - 7, currentWindow.Top);
                    }
                    else
                    {
                        // Starts 2 past the host's right edge; example: Left 200 and Width 1000
                        // give x 1202.
                        newPrimeWindowLocation = new Point(currentWindow.Left + currentWindow.Width + 2, currentWindow.Top);
                    }

                    // Switches to a corner of the host's screen only when the screen is found and
                    // the view has a laid-out width; otherwise the values above stand.
                    if (currentWindow.WindowState == WindowState.Maximized)
                    {
                        Screen screen = currentWindow.GetScreen();

                        if (screen != null)
                        {
                            if (_windowManagerStateInfo.PrimeView.ActualWidth > 0)
                            {
                                if (LastPrimeDockPosition == PrimeDockPosition.Left)
                                {
                                    newPrimeWindowLocation = new Point(screen.WorkingArea.Left + PRIME_UNDOCK_MAXIMIZED_OFFSET, screen.WorkingArea.Top + PRIME_UNDOCK_MAXIMIZED_OFFSET);
                                }
                                else
                                {
                                    // Example: working-area Right 1920 and view width 400 give x
                                    // 1510, at working-area Top plus 10.
                                    newPrimeWindowLocation = new Point(screen.WorkingArea.Right
                                        - _windowManagerStateInfo.PrimeView.ActualWidth - PRIME_UNDOCK_MAXIMIZED_OFFSET, screen.WorkingArea.Top + PRIME_UNDOCK_MAXIMIZED_OFFSET);
                                }

                                newPrimeWindowHeight = screen.WorkingArea.Height - 20;
                            }
                        }
                    }
                    else
                    {
                        // The host moves so its Left sits 2 past the new window's right edge.
                        // Example: host Left 300 gives x 293; with view width 400 the host moves
                        // to 695.
                        if (LastPrimeDockPosition == PrimeDockPosition.Left)
                        {
                            if (_windowManagerStateInfo.PrimeView.ActualWidth > 0)
                            {
                                PrimeCurrentWindow.Left = newPrimeWindowLocation.Value.X + _windowManagerStateInfo.PrimeView.ActualWidth + 2;
                            }
                        }
                    }
                }

                // Cleared only after the steps above, which still act through PrimeCurrentWindow.
                PrimeCurrentWindow = null;
            }

            PrimeWindow newPrimeWindow = _primeWindowComponent.NewPrimeWindow(newPrimeWindowLocation, newPrimeWindowHeight);
            // Also ends any drag-dock indication that WindowMoved may have set.
            _windowManagerStateInfo.PrimeViewModel.IsDockedInTabWindow = PrimeDockPosition.None;
            _windowManagerStateInfo.PrimeViewModel.IsAboutToBeDocked = false;
            Messenger.Default.Send(new ActiveWorkspaceIsDirtyMessage());

            return newPrimeWindow;
        }

        /// <summary>
        /// Null never matches, even while PrimeCurrentWindow is null.
        /// </summary>
        public bool IsPrimeHere(ICanDockPrime window)
        {
            if (window == null)
            {
                return false;
            }

            return (PrimeCurrentWindow == window);
        }
        
        public ICanDockPrime PrimeCurrentWindow
        {
            get { return _primeCurrentWindow; }
            set { _primeCurrentWindow = value; }
        }

        public bool IsPrimeDocked
        {
            get { return PrimeCurrentWindow is TabWindow; }
        }

        private void UserLogoffMessageReceived(UserLogoffMessage obj)
        {
            //This window will be processed by the WindowManager on Logoff
            //The PRIME Window is not part of the window list so without removing it here,
            //PRIME will be closed on logoff and onto the login screen
            //We need to put PRIME back where it was on the login screen
            PrimeCurrentWindow = null;
        }

        public bool IsDragAndDockEnabled
        {
            get
            {
                return (_workspaceManager.UserPreferences == null) || _workspaceManager.UserPreferences.IsMissionControlDockable;
            }
        }

        public PrimeWindowViewModel PrimeWindowViewModel { get; set; }

        /// <summary>
        /// Stored in the user preferences, so it reads None and ignores writes while none are
        /// loaded.
        /// </summary>
        public PrimeDockPosition LastPrimeDockPosition
        {
            get
            {
                if (_workspaceManager.UserPreferences == null)
                {
                    return PrimeDockPosition.None;
                }

                return _workspaceManager.UserPreferences.PrimeDockPosition;    
            }

            set
            {
                if (_workspaceManager.UserPreferences != null)
                {
                    if (_workspaceManager.UserPreferences.PrimeDockPosition != value && value != PrimeDockPosition.None)
                    {
                        _workspaceManager.UserPreferences.PrimeDockPosition = value;
                        NotifyPropertyChanged("LastPrimeDockPosition");
                    }
                }
            }
        }

        /// <summary>
        /// Only the host's own recorded side; None for any window not holding the view.
        /// </summary>
        public PrimeDockPosition GetPrimeDockPosition(ICanDockPrime window)
        {
            if (window != null && IsPrimeHere(window))
            {
                return window.PrimeDockPosition;
            }

            return PrimeDockPosition.None;
        }

        /// <summary>
        /// Re-docks into the current host on the other side: Left becomes Right, any other side
        /// becomes Left. Returns false with no host or when the host records None.
        /// </summary>
        public bool SwapPrimeSide()
        {
            // If currently docked, switch it to the other side
            var current = PrimeCurrentWindow;

            if (current != null)
            {
                var side = GetPrimeDockPosition(current);

                if (side == PrimeDockPosition.None)
                {
                    return false;
                }

                var swapSide = side == PrimeDockPosition.Left
                    ? PrimeDockPosition.Right
                    : PrimeDockPosition.Left;

                // False skips the old-host shift and also reaches PlacePrime; RemovePrime is
                // skipped since the candidate is the host.
                DockPrimeInTabWindow(PrimeCurrentWindow, swapSide, false);
                return true;
            }

            return false;
        }           
    }
}
