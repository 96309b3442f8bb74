/*
 * Turns a single left click into a PTZ center-on-point request and a quick second click into a
 * timed zoom, and shows a fading marker where the user clicked. A button down only arms the next
 * button up. That up compares the time since the previous up with a 250 ms window to choose
 * between centering and zooming. The centering task is kept so that a following zoom waits for it
 * to finish. In linked PTZ mode only single clicks act: they use absolute pan and hand the marker
 * display to the Center call.
 */
using System;
using Dranetia.Phoenix.Common.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Util;
using Keyboard = Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Ptz;
using System.Windows.Media.Animation;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseClickToCenterCapability : BaseMousePtzCapability
    {
        /// <summary>
        /// Two button ups closer together than this count as a double click, and the later one
        /// zooms instead of centering.
        /// </summary>
        private static readonly TimeSpan MAXIMUM_TIME_BETWEEN_CLICKS = TimeSpan.FromMilliseconds(250);
        private static readonly TimeSpan ZOOM_IN_DURATION = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan CLICKTOCENTER_FADE_DELAY = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan CLICKTOCENTER_FADE_DURATION = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Shared by every instance and filled by the static constructor; it stays null when no WPF
        /// application is running.
        /// </summary>
        private static readonly ImageSource INDICATOR_IMAGE_SOURCE;
        /// <summary>
        /// Both cursors are created lazily and cached statically, so all instances share the same
        /// cursor objects.
        /// </summary>
        private static Cursor _ptzCursor;
        private static Cursor _disabledCursor;

        private readonly IScheduler _uiScheduler;
        /// <summary>
        /// Set by a button down and cleared after every button up and on mouse leave, so an up with
        /// no matching down here is ignored.
        /// </summary>
        private bool _handleNextMouseUp;

        static MouseClickToCenterCapability()
        {
            if (Application.Current != null)
            {
                INDICATOR_IMAGE_SOURCE = (ImageSource)Application.Current.FindResource("PtzClickToCenter");
            }
        }

        public override bool IsMouseAbleToBeManaged => IsInPtzMode && MousePtzAble.PtzController.IsClickToCenterAvailable;
        public override Cursor Cursor
        {
            // Recomputed from the current mode on every read: the PTZ cursor when click-to-center
            // is possible, otherwise the size-all cursor.
            get => IsInPtzMode && MousePtzAble.PtzController.IsClickToCenterAvailable ? PtzCursor : DisabledCursor;
            protected set => base.Cursor = value;
        }
        private Cursor PtzCursor => _ptzCursor ?? (_ptzCursor = CursorHelper.CreateCursor("PtzCursor"));
        private Cursor DisabledCursor => _disabledCursor ?? (_disabledCursor = System.Windows.Input.Cursors.SizeAll);
        public override bool IsReadyForMouseAction => IsMouseAbleToBeManaged;

        public MouseClickToCenterCapability(ICanMousePtz mousePtzAble, IScheduler uiScheduler ): base(mousePtzAble)
        {
            _uiScheduler = uiScheduler;
        }
        
        /// <summary>
        /// Starts at construction time; every handled button up overwrites it with the current
        /// time.
        /// </summary>
        private DateTime _lastLeftButtonUpTime = DateTime.Now;
        /// <summary>
        /// Holds the most recent centering request; it starts completed, so a zoom with no prior
        /// centering does not wait.
        /// </summary>
        private Task _leftButtonTask = Task.FromResult(true);

        public override Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            // Only arms the following button up; no PTZ command is sent on press.
            _handleNextMouseUp = true;
            return Task.FromResult(true);
        }

        public override async Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            var handled = false;
            
            if (_handleNextMouseUp)
            {
                if (IsInPtzMode)
                {
                    if ((eventArgs.Source is IInputElement source))
                    {
                        handled = true;

                        // Example: ups at 1000 ms and 1180 ms are 180 ms apart, inside the window,
                        // so the second one zooms; a third up at 1600 ms is 420 ms later and
                        // centers again.
                        var timeBetweenClicks = DateTime.Now - _lastLeftButtonUpTime;
                        _lastLeftButtonUpTime = DateTime.Now;

                        if (timeBetweenClicks > MAXIMUM_TIME_BETWEEN_CLICKS)
                        {
                            DisplayClickToCenterIndicator(eventArgs);
                            CenterOnPoint(eventArgs.GetPosition(source));
                        }
                        else
                        {
                            // Lets the centering request started by the first click finish before
                            // the zoom is issued.
                            await _leftButtonTask;

                            // Holding Alt turns the double click into a zoom out of the same
                            // duration.
                            if (Keyboard.KeysDown.IsAltKeyHeldDown())
                            {
                                await DoPtz(p => p.Zoom.ZoomOut(ZOOM_IN_DURATION), UserPlaybackAction.PtzZoomingOut, true);
                            }
                            else
                            {
                                await DoPtz(p => p.Zoom.ZoomIn(ZOOM_IN_DURATION), UserPlaybackAction.PtzZoomingIn, true);
                            }
                        }
                    }
                }
                else if (IsInLinkedPtzMode)
                {
                    if ((eventArgs.Source is IInputElement source))
                    {
                        handled = true;

                        var timeBetweenClicks = DateTime.Now - _lastLeftButtonUpTime;
                        _lastLeftButtonUpTime = DateTime.Now;

                        // A second up inside the window is still reported as handled, but nothing
                        // is sent in this mode.
                        if (timeBetweenClicks > MAXIMUM_TIME_BETWEEN_CLICKS)
                        {
                            // The marker action is handed to Center and passes forceShow, so the
                            // mode check in DisplayClickToCenterIndicator is skipped when it runs.
                            CenterOnPoint(eventArgs.GetPosition(source), Interfaces.Ptz.CenterOnPointMode.AbsolutePan, () => DisplayClickToCenterIndicator(eventArgs, true));
                        }
                    }

                }
            }

            // Disarms regardless of the outcome, so the next up needs a fresh button down.
            _handleNextMouseUp = false;
            return handled;
        }

        public void CenterOnPoint(Point pointInPixels, CenterOnPointMode mode = CenterOnPointMode.PanAndTilt, Action displayIndicatorAction = null)
        {
            var viewSize = MousePtzAble.GetSize();
            // Converts the pixel point to a position relative to the view size before it reaches
            // the controller.
            var clickPointInPercents = viewSize.GetPointInPercentages(pointInPixels);

            var isManualMouseDrivenPtz = !IsInLinkedPtzMode;

            // Stored so OnMouseLeftButtonUp can await it before a double-click zoom; the last
            // argument is false in linked mode.
            _leftButtonTask = DoPtz(p => p.Center(clickPointInPercents, mode, displayIndicatorAction), UserPlaybackAction.PtzClickToCenter, 
                isManualMouseDrivenPtz);
        }

        public override Task OnMouseLeaveView(MouseEventArgs eventArgs)
        {
            _handleNextMouseUp = false;
            // Clearing the flag means that releasing the button after leaving the view does not
            // center.
            return base.OnMouseLeaveView(eventArgs);
        }

        private async void DisplayClickToCenterIndicator(MouseEventArgs eventArgs, bool forceShow = false)
        {
            // Without forceShow, the marker appears only when click-to-center is currently
            // possible.
            if (!forceShow)
            {
                if (!IsInPtzMode || !MousePtzAble.PtzController.IsClickToCenterAvailable)
                {
                    return;
                }
            }

            // The marker is placed in the grid that holds the clicked border; any other visual
            // tree shape logs a warning and shows nothing.
            if (!(eventArgs.OriginalSource is Border border))
            {
                Log.Warn($"Unexpected value for {nameof(eventArgs.OriginalSource)}. " +
                         "Click indicator will not display.");
                return;
            }

            if (!(VisualTreeHelper.GetParent(border) is Grid parent))
            {
                Log.Warn("Could not find parent grid. Click indicator will not display.");
                return;
            }

            var clickPoint = eventArgs.GetPosition(parent);
            var halfWidth = parent.ActualWidth / 2;
            var halfHeight = parent.ActualHeight / 2;
            // With the fixed-size image centered in the grid, a left margin of m moves its center
            // by m/2, so the offset from the center is doubled. Example: in a grid 200 wide, a
            // click at x 150 gives a half width of 100 and a margin of 100, so the image center
            // lands at 150. Clicks left of center give negative margins.
            var relativeX = (clickPoint.X - halfWidth) * 2;
            var relativeY = (clickPoint.Y - halfHeight) * 2;

            var indicator = new Image
            {
                Source = INDICATOR_IMAGE_SOURCE,
                Width = 24,
                Height = 24,
                Margin = new Thickness(relativeX, relativeY, 0, 0)
            };

            parent.Children.Add(indicator);

            // The marker stays fully visible for 500 ms, fades over another 500 ms, and is then
            // removed from the grid.
            await Task.Delay(CLICKTOCENTER_FADE_DELAY);
            await FadeClickToCenterIndicator(indicator);
            parent.Children.Remove(indicator);
        }

        private Task FadeClickToCenterIndicator(UIElement indicator)
        {
            // Turns the animation's Completed event into an awaitable task while opacity runs from
            // 1 to 0.
            var animationCompletionSource = new TaskCompletionSource<bool>();

            var fadeAnimation = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = new Duration(CLICKTOCENTER_FADE_DURATION)
            };

            fadeAnimation.Completed += (s, e) => animationCompletionSource.SetResult(true);

            indicator.BeginAnimation(UIElement.OpacityProperty, fadeAnimation);

            return animationCompletionSource.Task;
        }
    }
}
