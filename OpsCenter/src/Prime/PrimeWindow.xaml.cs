/*
 * A floating window that hosts the shared PrimeView in its root decorator and acts as an
 * ICanDockPrime host for the dock manager. After loading, moves are passed to the view model's
 * WindowMoved to drive drag-to-dock, except while a minimize requested through WM_SYSCOMMAND is
 * under way. Closing goes through the view model's exit prompt unless AllowClose is already set,
 * as RemovePrime does before closing. Hit testing turns side and corner sizing zones into plain
 * border, so the width cannot be dragged.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Keyboard;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;

namespace Dranetia.Phoenix.UI.Prime 
{ 
    public partial class PrimeWindow : RegularWindow, ICanDockPrime, ICleanup 
    { 
        /// <summary>
        /// Floor for the saved width before DPI scaling.
        /// </summary>
        public const double MIN_WIDTH = 395; 
        /// <summary>
        /// True until Window_Loaded, so placement during start-up is not taken for a drag.
        /// </summary>
        private bool _initializing = true; 
        /// <summary>
        /// While false, a close with a view model present is cancelled and replaced by the exit
        /// prompt; it is set to true before prompting, so the next close is not cancelled again.
        /// </summary>
        public bool AllowClose; 
        /// <summary>
        /// True from the minimize request until StateChanged reports Minimized; moves in between
        /// are not passed to WindowMoved.
        /// </summary>
        private bool _isWindowMinimizing; 
       
        public PrimeWindow(PrimeView primeView) 
        { 
            AllowClose = false; 
            // Runs once the native window handle exists.
            SourceInitialized += (sender, e) => ((Window)sender).SetWindowOptions(false, true); 
            InitializeComponent(); 

            // Just in case a rouge element is still hanging
            if(primeView.Parent != null)
            {
                Log.Warn("PrimeView still has a parent...fixing");
                var parent = primeView.Parent as Decorator; 
                if(parent != null)
                {
                    parent.Child = null; 
                }
            }

            root.Child = primeView;
            
            PreviewKeyDown += PrimeWindow_PreviewKeyDown; 
            Closing += PrimeWindow_Closing; 
            DataContextChanged += PrimeWindow_DataContextChanged; 
            WindowStateChanging += PrimeWindow_WindowStateChanging; 
            StateChanged += PrimeWindow_StateChanged; 

            DataContext.BindAll(this); 
        } 

        private void PrimeWindow_StateChanged(object sender, EventArgs e) 
        { 
            if (WindowState == WindowState.Minimized) 
            { 
                _isWindowMinimizing = false; 
            } 
        } 

        private void PrimeWindow_WindowStateChanging(object sender, WindowStateChangingEventArgs e) 
        { 
            if (e.NewWindowState == WindowState.Minimized) 
            { 
                _isWindowMinimizing = true; 
            } 
        } 

        private void PrimeWindow_PreviewKeyDown(object sender, KeyEventArgs e) 
        { 
            if (TopWindowKeyUpDownHelper.FocusedElementHandlesOwnKeyEvents()) 
            { 
                return; 
            } 

            // With Alt held, WPF reports Key.System and puts the real key in SystemKey; only
            // Alt+Return is forwarded, as an Alt gesture.
            if (e.Key == Key.System && KeysDown.IsAltKeyHeldDown()) 
            { 
                switch (e.SystemKey) 
                { 
                    case Key.Return: 
                        { 
                            var keyGesture = new KeyGesture(e.SystemKey, ModifierKeys.Alt); 
                            Messenger.Default.Send(new GlobalKeybindingCommandMessage(keyGesture)); 
                            e.Handled = true; 
                            return; 
                        } 
                } 
            } 
            else 
            { 
                switch (e.Key) 
                { 
                    // Plain Return and Home go out as unmodified global gestures; other keys pass
                    // through.
                    case Key.Return: 
                    case Key.Home: 
                        { 
                            Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key))); 
                            e.Handled = true; 
                            break; 
                        } 
                } 
            } 
        } 

        private void PrimeWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) 
        { 
            if (DataContext == null) 
            { 
                return; 
            } 

            DataContext.BindAll(this); 
        } 

        private void PrimeWindow_Closing(object sender, CancelEventArgs e) 
        { 
            // With no view model, the close proceeds unprompted.
            if (!AllowClose) 
            { 
                if (ViewModel != null) 
                { 
                    e.Cancel = true; 
                    AllowClose = true; 
                    ViewModel.PromptToExitApplication(this); 
                } 
            } 
        } 

        /// <summary>
        /// Does not close directly; the exit prompt decides, and nothing happens without a view
        /// model.
        /// </summary>
        protected override void ExecuteCloseWindowCommand(object target, ExecutedRoutedEventArgs e) 
        { 
            if (ViewModel != null) 
            { 
                AllowClose = true; 
                ViewModel.PromptToExitApplication(this); 
            } 
        } 

        private ITopWindowKeyUpDownHelper KeyUpDownHelper { get; set; } 

        private PrimeWindowViewModel ViewModel 
        { 
            get 
            { 
                // A direct cast: null when unset, InvalidCastException for any other type.
                return (PrimeWindowViewModel) DataContext; 
            } 
        } 

        #region " View Events " 

        protected override void OnLocationChanged(EventArgs e) 
        { 
            base.OnLocationChanged(e); 

            // Ignored before Loaded, while minimizing, without a view model, or while the dock
            // manager has no host.
            if (_initializing || _isWindowMinimizing || ViewModel == null || ViewModel.PrimeDockManager.PrimeCurrentWindow == null) 
            { 
                return; 
            } 

            ViewModel.WindowMoved(this); 
        } 

        #endregion 

        #region ICanDockPrime Members 

        /// <summary>
        /// Acts only when this window holds the given view. It detaches the view, sets AllowClose
        /// so Closing does not prompt, cleans up the view model (stopping its mouse timer), closes
        /// and returns true. Otherwise it returns false and the window stays open.
        /// </summary>
        public bool RemovePrime(PrimeView primeView) 
        { 

            if (root.Child == primeView) 
            { 
                IsUserControlledClose = true; 
                root.Child = null; 
                AllowClose = true; 

                if (ViewModel != null)
                {
                    ViewModel.Cleanup();
                }
                Close(); 
                return true; 
            } 


            return false; 
        } 

        bool ICanDockPrime.Activate() 
        { 
            return Activate(); 
        } 

        double ICanDockPrime.Left 
        { 
            get 
            { 
                return Left; 
            } 
            set 
            { 
                Left = value; 
            } 
        } 
        #endregion 

        private void Window_Loaded(object sender, RoutedEventArgs e) 
        { 
            _initializing = false; 
            KeyUpDownHelper = new TopWindowKeyUpDownHelper(); 
            KeyUpDownHelper.RegisterWindow(this); 
            // Resizes to the DPI-scaled saved width, keeping the current height.
            var width = GetResolutionAdjustedPrimeWidth(this); 
            CommonGlobalWindowManager.MoveAndResizeWindow(this, null, null, width, ActualHeight); 
        }

        /// <summary>
        /// The saved width is clamped to at least MIN_WIDTH, then multiplied by the window's DPI
        /// scale ratio. Example: a saved 300 becomes 395, giving 592.5 at ratio 1.5.
        /// </summary>
        public static double GetResolutionAdjustedPrimeWidth(PrimeWindow window)
        {
            var scaleRatio = Dranetia.Phoenix.Common.PerMonitorDpi.MonitorDpi.GetScaleRatioForWindow(window);
            var primeWidth = Properties.Settings.Default.PrimeWindowWidth;

            if (primeWidth < PrimeWindow.MIN_WIDTH)
            {
                primeWidth = PrimeWindow.MIN_WIDTH;
            }

            return scaleRatio * primeWidth;
        }

        /// <summary>
        /// Written by PlacePrime and read by the dock manager as this host's side.
        /// </summary>
        public PrimeDockPosition PrimeDockPosition { get; set; } 

        // The floating window holds the prime view in full: it shows no dock indicator, and placing
        // the prime into it only hosts the view.
        public void DisplayDockIndicator(PrimeDockPosition side)
        {
        }

        public void HideDockIndicator()
        {
        }

        /// <summary>
        /// Only hosts the view and records the side; doWindowRepositionLogic has no effect here.
        /// </summary>
        public void PlacePrime(PrimeView primeView, PrimeDockPosition side, bool doWindowRepositionLogic = true)
        {
            root.Child = primeView;
            PrimeDockPosition = side;
        }

        protected override IntPtr OnWindowMessage(IntPtr hwnd, WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool handled) 
        { 
            switch (msg) 
            { 
                case WindowMessage.WM_NCHITTEST: 
                    { 
                        return OnNcHitTest(hwnd, wParam, lParam, ref handled); 
                    } 
                case WindowMessage.WM_SYSCOMMAND:
                    {
                        // Leaves handled unset, so the system command still runs after the event.
                        RaiseWindowStateChanging(wParam);
                        return IntPtr.Zero;
                    }
                default: 
                    { 
                        return IntPtr.Zero; 
                    } 
            } 
        } 

        /// <summary>
        /// Converts the cursor point and window rectangle from device pixels to logical units and
        /// asks the chrome which zone is hit. Left, right and corner sizing zones become HT.BORDER,
        /// a border without sizing, and are marked handled. Every other zone returns with handled
        /// untouched.
        /// </summary>
        protected virtual IntPtr OnNcHitTest(IntPtr hwnd, IntPtr wParam, IntPtr lParam, ref bool handled) 
        { 
            var chrome = WindowChrome.GetWindowChrome(this); 

            var argHitPoint = new Point(Win32.GetXFromLParam(lParam), Win32.GetYFromLParam(lParam)); 

            var windowRectDevice = Win32.GetWindowRect(hwnd); 
            var windowRect = new Rect(windowRectDevice.Left, windowRectDevice.Top, windowRectDevice.Width, windowRectDevice.Height); 

            var hitPoint = ThemedWindow.HitTestNca(chrome, windowRect.DeviceRectToLogical(), argHitPoint.DevicePixelsToLogical()); 

            switch (hitPoint) 
            { 
                case HT.TOPLEFT: 
                case HT.LEFT: 
                case HT.TOPRIGHT: 
                case HT.RIGHT: 
                case HT.BOTTOMLEFT: 
                case HT.BOTTOMRIGHT: 
                    hitPoint = HT.BORDER; 
                    handled = true; 
                    break; 
            } 

            return new IntPtr(((int)hitPoint)); 
        } 

        /// <summary>
        /// Cleans up the view model, which stops its mouse timer.
        /// </summary>
        public void Cleanup() 
        { 
            if (ViewModel != null)
            {
                ViewModel.Cleanup();
            }
        } 

        /// <summary>
        /// Raised before a minimize, maximize or restore that the caption buttons or the system menu ask for.
        /// </summary>
        public event EventHandler<WindowStateChangingEventArgs> WindowStateChanging;

        /// <summary>
        /// The low four bits of wParam are used by the system, so they are masked off; example:
        /// 0xF021 masks to 0xF020 and reports Minimized. Other commands raise nothing.
        /// </summary>
        private void RaiseWindowStateChanging(IntPtr wParam)
        {
            const int SC_MINIMIZE = 0xF020, SC_MAXIMIZE = 0xF030, SC_RESTORE = 0xF120;
            switch (wParam.ToInt32() & 0xFFF0)
            {
                case SC_MINIMIZE:
                    WindowStateChanging?.Invoke(this, new WindowStateChangingEventArgs(WindowState.Minimized));
                    break;
                case SC_MAXIMIZE:
                    WindowStateChanging?.Invoke(this, new WindowStateChangingEventArgs(WindowState.Maximized));
                    break;
                case SC_RESTORE:
                    WindowStateChanging?.Invoke(this, new WindowStateChangingEventArgs(WindowState.Normal));
                    break;
            }
        }
    } 
}
