/*
 * Drives the camera continuously by velocity while the left button is held. A repeating 100 ms
 * timer reads the latest pointer position and sends joystick speeds based on where that position
 * sits in the view. When click-to-center is available, velocity control starts only after a 625 ms
 * hold, and a shorter press is replayed to click-to-center as a click. Timer ticks are scheduled
 * onto the dispatcher scheduler before any PTZ work runs. Releasing the button, or the view
 * leaving PTZ status, stops the timer and the camera through TurnOff.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseVelocityPtzCapability : BaseMousePtzCapability
    {
        private MouseClickToCenterCapability _clickToCenterCapability;

        private readonly IScheduler _dispatcherScheduler;
        private const int BEGIN_MOUSE_PTZ_DELAY_IN_MILLISECONDS = 625;
        /// <summary>
        /// One-shot delay that tells a click from a held press; it is only started when
        /// click-to-center is available.
        /// </summary>
        private readonly Timer _beginPtzWithMouseTimer;
        private const int MOUSE_PTZ_TICK_IN_MILLISECONDS = 100;
        private readonly Timer _ptzWithMouseTimer;

        private bool _isMousePtzActive;
        private PtzMouseHelper _ptzMouseHelper;
        /// <summary>
        /// Updated on every mouse move during velocity PTZ, so each tick steers toward the current
        /// pointer position.
        /// </summary>
        private Point _mouseDownPoint;

        public override bool IsMouseAbleToBeManaged => _isMousePtzActive || MousePtzAble.IsInPtzMode;

        private bool IsClickToCenterAvailable => MousePtzAble.PtzController.IsClickToCenterAvailable;

        public override bool Active => _isMousePtzActive;
        
        public override bool IsReadyForMouseAction => IsMouseAbleToBeManaged;

        public MouseVelocityPtzCapability(ICanMousePtz mousePtzAble, IScheduler dispatcherScheduler, MouseClickToCenterCapability clickToCenterCapability) : base(mousePtzAble)
        {
            _clickToCenterCapability = clickToCenterCapability;
            _dispatcherScheduler = dispatcherScheduler;

            _beginPtzWithMouseTimer = new Timer(BEGIN_MOUSE_PTZ_DELAY_IN_MILLISECONDS) {AutoReset = false};
            // Starts velocity PTZ once the press has lasted the full delay.
            _beginPtzWithMouseTimer.Elapsed += (s, e) =>
            {
                _beginPtzWithMouseTimer.Stop();
                BeginMousePtz();
            };

            _ptzWithMouseTimer = new Timer(MOUSE_PTZ_TICK_IN_MILLISECONDS) {AutoReset = true};
            _ptzWithMouseTimer.Elapsed += MousePtzTimerElapsed;
        }

        public override Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            // A press while velocity PTZ is already running is not handled.
            if (!_isMousePtzActive && eventArgs.Source is IInputElement source)
            {
                _mouseDownPoint = eventArgs.GetPosition(source);
               
                if (IsClickToCenterAvailable)
                {
                    _beginPtzWithMouseTimer.Start();
                }
                else
                {
                    // Without click-to-center there is no click to tell apart, so velocity control
                    // starts at once.
                    BeginMousePtz();
                }

                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        public override async Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            // With Velocity-Based, there is no necessary post-dragging state.
            var handled = false;
            // True when the release comes before the 625 ms delay has fired, which means the press
            // was a click.
            var mouseDownTimerWasStopped = _beginPtzWithMouseTimer.Enabled;

            // Stopped first so that a pending delay cannot start velocity PTZ after the release.
            _beginPtzWithMouseTimer.Stop();
            if (_isMousePtzActive)
            {
                await TurnOff();

                handled = true;
            }
            else if (IsClickToCenterAvailable && mouseDownTimerWasStopped)
            {
                // Click-to-center only acts on an up preceded by its own down, so a synthetic left
                // down is sent first.
                var override1 = await _clickToCenterCapability.OnMouseLeftButtonDown(new MouseButtonEventArgs(eventArgs.MouseDevice, eventArgs.Timestamp, MouseButton.Left));
                if (override1)
                {
                    var override2 = await _clickToCenterCapability.OnMouseLeftButtonUp(eventArgs);
                    handled = override2;
                }
            }
            
            return handled;
        }

        public override Task<bool> OnMouseMove(MouseEventArgs eventArgs)
        {
            if (_isMousePtzActive)
            {
                var source = eventArgs.Source as IInputElement;
                // Positions over a scrollbar are ignored, and the last point stays in place.
                var scrollBar = ((DependencyObject)eventArgs.OriginalSource).FindVisualParent<ScrollBar>();
                if (source != null && scrollBar == null)
                {
                    _mouseDownPoint = eventArgs.GetPosition(source);
                }

                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }
        
        public override async Task TurnOff()
        {
            if (_isMousePtzActive)
            {
                // Does nothing when velocity PTZ is not active. Otherwise it stops the timer
                // before clearing the flag, then awaits the controller's Stop.
                _ptzWithMouseTimer.Stop();
                _isMousePtzActive = false;
                await MousePtzAble.PtzController.Stop();
                FireMouseReleased();
            }
        }

        public override void Dispose()
        {
            _beginPtzWithMouseTimer.Dispose();
            _ptzWithMouseTimer.Dispose();
        }

        private double SetMousePtzCursor(Point mousePosition, double velocityZone, PtzMouseHelper ptzMouseHelper)
        {
            // Returns the angle so the caller can reuse it for the speed components; a velocity
            // zone of zero shows the no-direction cursor.
            var angle = ptzMouseHelper.GetAngleFromCoordinates(mousePosition.X, mousePosition.Y);
            var direction = ptzMouseHelper.GetDirectionForAngle(angle);
            if (velocityZone == 0)
                direction = PtzDirection.NONE;

            Cursor = PtzMouseCursorHelper.GetCursorForMousePtzBasedOnDirection(direction);

            return angle;
        }

        private void BeginMousePtz()
        {
            Log.Debug("Begin Mouse PTZ");

            _isMousePtzActive = true;
            // Runs one tick immediately so the camera reacts without waiting for the first 100 ms
            // interval.
            MousePtzTimerElapsed(null, null);
            FireMouseCaptured();
            _ptzWithMouseTimer.Start();
        }

        private void SetMouseCursorPosition()
        {
            var ptzMouseHelper = GetOrCreateMouseHelper();
            var velocityZone = ptzMouseHelper.GetVelocityForLocation(_mouseDownPoint.X, _mouseDownPoint.Y);

            SetMousePtzCursor(_mouseDownPoint, velocityZone, ptzMouseHelper);
        }


        private PtzMouseHelper GetOrCreateMouseHelper()
        {
            var viewSize = MousePtzAble.GetSize();
            var cellHeight = (int)viewSize.Height;
            var cellWidth = (int)viewSize.Width;

            // Get cached version if possible
            var needsRecomputation = false;
            if (_ptzMouseHelper == null)
            {
                needsRecomputation = true;
            }
            else
            {
                // Reuses the cached helper unless the view's width or height, truncated to int,
                // has changed.
                needsRecomputation = _ptzMouseHelper.CellHeight != cellHeight || _ptzMouseHelper.CellWidth != cellWidth;
            }

            // Otherwise get a new one
            if (needsRecomputation)
                _ptzMouseHelper = new PtzMouseHelper(cellWidth, cellHeight);

            return _ptzMouseHelper;
        }

        private void MousePtzTimerElapsed(object source, ElapsedEventArgs e)
        {
            // Timer events are raised off the UI thread, so the tick work is scheduled on the
            // dispatcher scheduler.
            Scheduler.Schedule(_dispatcherScheduler, PtzBasedOnMousePosition);
        }

        private void PtzBasedOnMousePosition()
        {
            // A tick already queued after TurnOff finds the flag cleared and stops the timer
            // instead of moving the camera.
            if (!_isMousePtzActive)
            {
                _ptzWithMouseTimer.Stop();
                return;
            }

            // When the view is no longer in PTZ status, the movement is stopped rather than
            // updated.
            if (!MousePtzAble.IsPtzStatus)
            {
                TurnOff().RunAsync();
                return;
            }

            var mousePosition = _mouseDownPoint;
            var ptzMouseHelper = GetOrCreateMouseHelper();
            var velocityZone = ptzMouseHelper.GetVelocityForLocation(mousePosition.X, mousePosition.Y);
            var angle = SetMousePtzCursor(mousePosition, velocityZone, ptzMouseHelper);

            var signTuple = ptzMouseHelper.GetDirectionMultiplierForAngle(angle);
            var velocityComponentTuple = ptzMouseHelper.ComputeVelocityRatioFromAngle(angle);

            // PTZ controller expects speeds in terms of units of 1000.
            var xSpeed = (int)(velocityZone * signTuple.Item1 * velocityComponentTuple.Item1 * 1000.0);
            // Each axis multiplies the zone, the sign and the component, then truncates toward
            // zero. Example: zone 0.5, signs (1, -1) and components (0.8, 0.6) give xSpeed 400 and
            // ySpeed -300.
            var ySpeed = (int)(velocityZone * signTuple.Item2 * velocityComponentTuple.Item2 * 1000.0);

            // Started without awaiting through RunAsync; the last two joystick values are sent as
            // zero.
            DoPtz(p => p.HandleJoystickData(xSpeed, ySpeed, 0, 0), UserPlaybackAction.PtzJoystickPanning, true).RunAsync();
        }
    }
}
