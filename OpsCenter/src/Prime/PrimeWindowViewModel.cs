/*
 * Drives drag-to-dock for the floating window. On each move with the left button down, it picks
 * the first other dockable window whose left or right half holds the cursor, shows its dock
 * indicator and arms a 100 ms timer. The timer polls the button and, once it is released, docks
 * the view into that window and side through the dock manager. Global key gestures and the exit
 * prompt are forwarded, and Cleanup unhooks the timer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using GalaSoft.MvvmLight.Messaging;
using System.Linq;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime
{
    public class PrimeWindowViewModel : SeViewModelBase
    {
        public const int VK_LBUTTON = 1; //left mouse button //key code for GetAsyncKeyState

        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IPrimeDockManager _primeDockManager;
        /// <summary>
        /// Polls for the left-button release; starts disabled and runs only while a candidate
        /// exists.
        /// </summary>
        private readonly DispatcherTimer _checkMouseUpTimer = new DispatcherTimer
        {
            Interval = new TimeSpan(0, 0, 0, 0, 100),
            IsEnabled = false
        };

        /// <summary>
        /// Starts as an empty candidate so the first WindowMoved has something to hide; becomes
        /// null when no window qualifies.
        /// </summary>
        private DockCandidate _dockCandidate = new DockCandidate(); 

        public PrimeWindowViewModel(IGlobalWindowManager globalWindowManager, IPrimeDockManager primeDockManager, ILoginManager loginManager)
        {
            _globalWindowManager = globalWindowManager;
            _primeDockManager = primeDockManager;

            LoginManager = loginManager;

            _checkMouseUpTimer.Tick += CheckMouseUpTimer_Tick;
            // DockPrimeInTabWindow clears this reference again.
            _primeDockManager.PrimeWindowViewModel = this;

            GlobalKeybindingCommand = new KeyBindingCommand<InputGesture>(ExecuteGlobalKeybindingCommand);
            GlobalKeybindingCommand.InputGestures.AddRange(GlobalKeyGestures.All);
        }

        public override void Cleanup()
        {
            _checkMouseUpTimer.Tick -= CheckMouseUpTimer_Tick;
            _checkMouseUpTimer.Stop();
            base.Cleanup();
        }

        #region " Commands "

        public KeyBindingCommand<InputGesture> GlobalKeybindingCommand { get; private set; }
        private static void ExecuteGlobalKeybindingCommand(InputGesture key)
        {
            Messenger.Default.Send(new GlobalKeybindingCommandMessage(key));
        }

        #endregion

        #region " View Actions "

        public void WindowMoved(ICanDockPrime movedWindow)
        {
            if (!_primeDockManager.IsDragAndDockEnabled)
            {
                return;
            }

            if (!IsMouseDown())
            {
                return;
            }

            if (_dockCandidate != null)
            {
                _dockCandidate.HideDockIndicator();
            }

            // Windows come in GetSortedWindows order and the first match wins, so that order
            // decides between overlapping windows. The cursor is read in screen pixels.
            _dockCandidate = _globalWindowManager.GetSortedWindows()
                                         .Where(window => window != movedWindow)
                                         .Where(window => window is ICanDockPrime)
                                         .Select(window => new {window, dockSide = GetDockPosition(window, WinForms.Cursor.Position)})
                                         .Where(a => a.dockSide != PrimeDockPosition.None)
                                         .Select(a => new DockCandidate(a.window as ICanDockPrime, a.dockSide)).FirstOrDefault();

            if (_dockCandidate != null)
            {
                // The button is checked again; if it was released meanwhile, nothing is shown or
                // armed.
                if (RestartCheckMouseUpTimer(true))
                {
                    _dockCandidate.DisplayDockIndicator();
                    _globalWindowManager.PrimeViewModel.IsAboutToBeDocked = true;
                }
            }
            else
            {
                // No candidate: disarm, so a release does not dock.
                _checkMouseUpTimer.IsEnabled = false;
            }
        }

        private bool RestartCheckMouseUpTimer(bool verifyMouseDown)
        {
            if (verifyMouseDown && !IsMouseDown())
            {
                return false;
            }

            // Stop then Start restarts the full 100 ms wait.
            _checkMouseUpTimer.IsEnabled = true;
            _checkMouseUpTimer.Stop();
            _checkMouseUpTimer.Start();
            return true;
        }

        private PrimeDockPosition GetDockPosition(Window window, System.Drawing.Point point)
        {
            var bounds = _globalWindowManager.GetWindowRect(window);
            // RectangleF.Contains includes the left and top edges but not the right and bottom.
            // Example: X 0 and Width 1000 give Left for x 499, Right for x 500, None outside.
            var halfWidth = bounds.Width / 2.0f;

            //Left
            var leftHalf = new System.Drawing.RectangleF(bounds.X, bounds.Y, halfWidth, bounds.Height);

            if (leftHalf.Contains(point))
            {
                return PrimeDockPosition.Left;
            }

            //Right
            var rightHalf = new System.Drawing.RectangleF(bounds.X + halfWidth, bounds.Y, halfWidth, bounds.Height);

            if (rightHalf.Contains(point))
            {
                return PrimeDockPosition.Right;
            }

            return PrimeDockPosition.None;
        }

        private void CheckMouseUpTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first, so each tick acts once.
            _checkMouseUpTimer.IsEnabled = false;

            if (IsMouseDown())
            {
                RestartCheckMouseUpTimer(false);
                return;
            }

            if (_dockCandidate != null)
            {
                // Released: dock into the last candidate at its side.
                _primeDockManager.DockPrimeInTabWindow(_dockCandidate.Candidate, _dockCandidate.Side, true);
            }
        }

        private static bool IsMouseDown()
        {
            // GetAsyncKeyState sets the high bit while the key is down, making the short negative.
            var state = Win32.GetAsyncKeyState(VK_LBUTTON);
            return state < 0;
        }

        #endregion

        #region " Properties "

        public ILoginManager LoginManager { get; private set; }

        public IPrimeDockManager PrimeDockManager
        {
            get { return _primeDockManager; }
        }

        #endregion

        #region " Others "

        internal void PromptToExitApplication(Window ownerWindow)
        {
            _globalWindowManager.PromptToExitApplication(ownerWindow);
        }

        #endregion
    }
}
