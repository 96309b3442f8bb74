/*
 * Drives mouse-based PTZ for a cell by handing each mouse event to capability objects that
 * AdjustCapabilitiesFor picks from the data source. Button and move events go to the split-cell
 * divider, grab-and-drag, velocity and click-to-center capabilities in that order, stopping at the
 * first one that reports it handled the event. Wheel events go to the wheel-zoom capability alone.
 * Mouse moves are only recorded; a polling loop started on left button down feeds the latest move
 * to the capabilities until the button is released, the mouse leaves, PTZ is turned off or the
 * manager is disposed. Capability events are re-raised from the manager, and a change to any
 * capability's Cursor recomputes the override cursor.
 */
using System;
using Dranetia.Phoenix.Common.Windows;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse
{
    public class MousePtzManager : IDisposable
    {
        /// <summary>
        /// Wait between checks in PtzLoop while no new mouse move has arrived.
        /// </summary>
        private static readonly TimeSpan STATIONARY_MOUSE_DELAY = TimeSpan.FromMilliseconds(33);
        private static readonly String CURSOR_PROPERTY_NAME = "Cursor";
        private readonly IScheduler _uiScheduler;
        private readonly IDispatcher _dispatcher;
        private ICanMousePtz _mousePtzAble;
        /// <summary>
        /// The swappable capability fields hold a MouseNullPtzCapability when that behaviour is
        /// off, so the handlers can call them all without null checks.
        /// </summary>
        private IMousePtzCapability _velocityPtzCapability;
        private IMousePtzCapability _grabAndDragSplitCellDividerCapability;
        private IMousePtzCapability _grabAndDragPtzCapability;
        /// <summary>
        /// Created once and never swapped; the grab-and-drag and velocity capabilities receive this
        /// same instance.
        /// </summary>
        private MouseClickToCenterCapability _clickToCenterCapability;
        private IMousePtzCapability _mouseWheelZoomCapability;
        /// <summary>
        /// Set by the enter and leave handlers; PtzLoop exits as soon as it is false.
        /// </summary>
        private Boolean _isMouseOverCell;
        /// <summary>
        /// _lastMouseEventArgs is the last move processed and _currentMouseEventArgs the last move
        /// received; PtzLoop compares them by reference to tell whether anything new arrived.
        /// </summary>
        private MouseEventArgs _lastMouseEventArgs;
        private MouseEventArgs _currentMouseEventArgs;
        /// <summary>
        /// Cancelled and replaced by StopPtz; each loop keeps the token that was current when it
        /// started.
        /// </summary>
        private CancellationTokenSource _ptzCancellationTokenSource = new CancellationTokenSource();

        public MousePtzManager(ICanMousePtz mousePtzAble, IScheduler uiScheduler, IDispatcher dispatcher)
        {
            this._mousePtzAble = mousePtzAble;
            this._uiScheduler = uiScheduler;
            this._dispatcher = dispatcher;
            this._velocityPtzCapability = new MouseNullPtzCapability(mousePtzAble);
            this._grabAndDragSplitCellDividerCapability = new MouseNullPtzCapability(mousePtzAble);
            this._grabAndDragPtzCapability = new MouseNullPtzCapability(mousePtzAble);
            this._clickToCenterCapability = new MouseClickToCenterCapability(this._mousePtzAble, this._uiScheduler);
            // Only click-to-center is subscribed here; the initial null capabilities are not, and
            // every later capability is subscribed by Swap.
            this.Initialize(this._clickToCenterCapability);
            this._mouseWheelZoomCapability = new MouseNullPtzCapability(mousePtzAble);
        }

        public event EventHandler MouseCaptured;

        public event EventHandler MouseReleased;

        public Boolean IsMouseAbleToBeManaged
        {
            get
            {
                // The wheel-zoom capability takes no part in this check.
                return this._velocityPtzCapability.IsMouseAbleToBeManaged ||
                       this._grabAndDragSplitCellDividerCapability.IsMouseAbleToBeManaged ||
                       this._grabAndDragPtzCapability.IsMouseAbleToBeManaged ||
                       this._clickToCenterCapability.IsMouseAbleToBeManaged;
            }
        }

        private Boolean IsInPtzMode
        {
            get
            {
                return this._mousePtzAble.IsPtzStatus;
            }
        }

        private Boolean IsPtzAvailable
        {
            get
            {
                // Requires PTZ to be available and, in addition, either PTZ mode on or mouse PTZ
                // set to always on.
                return this._mousePtzAble.IsPtzAvailable && (this.IsInPtzMode || this._mousePtzAble.IsMousePtzAlwaysOn);
            }
        }

        public void AdjustCapabilitiesFor(ISerDataSource dataSource)
        {
            // Immersive sources get divider dragging, grab-and-drag and cursor-centred wheel zoom,
            // but no velocity PTZ.
            if (dataSource.DeviceInfo.IsImmersive)
            {
                // Kept when already of the right type, so repeated calls leave the existing
                // instance and its state in place; every other assignment in this method creates a
                // new instance and disposes the old one.
                if (!(this._grabAndDragSplitCellDividerCapability is MouseGrabAndDragSplitCellDividerCapability))
                {
                    this.Swap(ref _grabAndDragSplitCellDividerCapability, new MouseGrabAndDragSplitCellDividerCapability(this._mousePtzAble, this._uiScheduler));
                }

                if (!(this._grabAndDragPtzCapability is MouseGrabAndDragPtzCapability))
                {
                    this.Swap(ref this._grabAndDragPtzCapability, new MouseGrabAndDragPtzCapability(this._mousePtzAble, this._uiScheduler, this._clickToCenterCapability));
                }

                this.Swap(ref _velocityPtzCapability, new MouseNullPtzCapability(this._mousePtzAble));
                this.Swap(ref this._mouseWheelZoomCapability, new MouseWheelZoomOnCursorCapability(this._mousePtzAble));
            }
            else
            {
                this.Swap(ref this._grabAndDragSplitCellDividerCapability, new MouseNullPtzCapability(this._mousePtzAble));

                // A non-immersive PTZ source with the primary controller active uses velocity PTZ;
                // otherwise grab-and-drag is used, and never both.
                if (dataSource.IsPTZ && this._mousePtzAble.IsPrimaryControllerActive)
                {
                    this.Swap(ref this._grabAndDragPtzCapability, new MouseNullPtzCapability(this._mousePtzAble));
                    this.Swap(ref _velocityPtzCapability, new MouseVelocityPtzCapability(this._mousePtzAble, this._uiScheduler, this._clickToCenterCapability));
                }
                else
                {
                    this.Swap(ref this._grabAndDragPtzCapability, new MouseGrabAndDragPtzCapability(this._mousePtzAble, this._uiScheduler, this._clickToCenterCapability));
                    this.Swap(ref _velocityPtzCapability, new MouseNullPtzCapability(this._mousePtzAble));
                }

                this.Swap(ref this._mouseWheelZoomCapability, new MouseWheelZoomCapability(this._mousePtzAble));
            }
        }

        /// <summary>
        /// Goes straight to click-to-center, bypassing the other capabilities and the click
        /// location check.
        /// </summary>
        internal void CenterOnPoint(Point pointInPixels, CenterOnPointMode mode = CenterOnPointMode.Normal)
        {
            if (this.IsPtzAvailable)
            {
                this._clickToCenterCapability.CenterOnPoint(pointInPixels, mode);
            }
        }

        public async Task OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            if (this.IsPtzAvailable)
            {
                var cancellationToken = this._ptzCancellationTokenSource.Token;
                // Started before and regardless of the location check, and not awaited; it runs
                // until this token is cancelled or the mouse leaves the cell.
                PtzLoop(cancellationToken).RunAsync();

                if (this.IsClickAllowedAtLocation(eventArgs))
                {
                    // Each capability returns true when it takes the press, and a false hands the
                    // press to the next one, with click-to-center last.
                    if (!await this._grabAndDragSplitCellDividerCapability.OnMouseLeftButtonDown(eventArgs))
                    {
                        if (!await this._grabAndDragPtzCapability.OnMouseLeftButtonDown(eventArgs))
                        {
                            if (!await this._velocityPtzCapability.OnMouseLeftButtonDown(eventArgs))
                            {
                                await this._clickToCenterCapability.OnMouseLeftButtonDown(eventArgs);
                            }
                        }
                    }
                }
            }
        }

        public async Task<Boolean> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            // Stopping first cancels the move loop before the release is dispatched, even when PTZ
            // is unavailable.
            this.StopPtz();

            if (this.IsPtzAvailable && this.IsClickAllowedAtLocation(eventArgs))
            {
                // The || short-circuits, so later capabilities are not called once one returns
                // true; the result tells the caller whether the release was used.
                return await this._grabAndDragSplitCellDividerCapability.OnMouseLeftButtonUp(eventArgs) ||
                    await this._grabAndDragPtzCapability.OnMouseLeftButtonUp(eventArgs) ||
                    await this._velocityPtzCapability.OnMouseLeftButtonUp(eventArgs) ||
                    await this._clickToCenterCapability.OnMouseLeftButtonUp(eventArgs);
            }

            return false;
        }

        public void OnMouseMove(MouseEventArgs eventArgs)
        {
            // Only records the event for PtzLoop to pick up; the two grab capabilities are
            // notified directly, but the PTZ handling of the move happens in DoMousePtz.
            this._currentMouseEventArgs = eventArgs;
            this._grabAndDragSplitCellDividerCapability.NotifyMouseMove(eventArgs);
            this._grabAndDragPtzCapability.NotifyMouseMove(eventArgs);
        }

        public async Task TurnOffMousePtz()
        {
            this.StopPtz();

            // All five capabilities are turned off concurrently, and the cursor is refreshed only
            // after every one of them finishes.
            await Task.WhenAll(
                this._grabAndDragSplitCellDividerCapability.TurnOff(),
                this._grabAndDragPtzCapability.TurnOff(),
                this._velocityPtzCapability.TurnOff(),
                this._clickToCenterCapability.TurnOff(),
                this._mouseWheelZoomCapability.TurnOff());

            this.RefreshCursor();
        }

        public Task<Boolean> OnMouseWheel(MouseWheelEventArgs eventArgs)
        {
            // Passed straight to the wheel capability, which alone decides whether the event
            // counts as handled.
            return this._mouseWheelZoomCapability.OnMouseWheel(eventArgs);
        }

        public Task OnMouseEnterView(MouseEventArgs eventArgs)
        {
            // Set before the capabilities are told, so the loop and RefreshCursor see the mouse as
            // over the cell.
            this._isMouseOverCell = true;

            return Task.WhenAll(
                this._grabAndDragSplitCellDividerCapability.OnMouseEnterView(eventArgs),
                this._grabAndDragPtzCapability.OnMouseEnterView(eventArgs),
                this._velocityPtzCapability.OnMouseEnterView(eventArgs),
                this._clickToCenterCapability.OnMouseEnterView(eventArgs),
                this._mouseWheelZoomCapability.OnMouseEnterView(eventArgs));
        }

        public Task OnMouseLeaveView(MouseEventArgs eventArgs)
        {
            this._isMouseOverCell = false;
            // Cancelling here, together with clearing the flag above, ends any running move loop.
            this.StopPtz();

            return Task.WhenAll(
                this._grabAndDragSplitCellDividerCapability.OnMouseLeaveView(eventArgs),
                this._grabAndDragPtzCapability.OnMouseLeaveView(eventArgs),
                this._velocityPtzCapability.OnMouseLeaveView(eventArgs),
                this._clickToCenterCapability.OnMouseLeaveView(eventArgs),
                this._mouseWheelZoomCapability.OnMouseLeaveView(eventArgs));
        }

        public void Dispose()
        {
            // Cancels the loop before any capability is disposed.
            this.StopPtz();
            this.Dispose(this._grabAndDragSplitCellDividerCapability);
            this.Dispose(this._grabAndDragPtzCapability);
            this.Dispose(this._velocityPtzCapability);
            this.Dispose(this._clickToCenterCapability);
            this.Dispose(this._mouseWheelZoomCapability);
        }

        public void RefreshCursor()
        {
            // Arrow is kept when PTZ is unavailable, when the mouse is outside the cell, or when
            // no capability is active or ready.
            var cursor = Cursors.Arrow;

            if (this.IsPtzAvailable && this._isMouseOverCell)
            {
                // Active capabilities win over ready ones, in the order divider, grab-and-drag,
                // velocity, then readiness of divider, grab-and-drag and click-to-center. For
                // example, with grab-and-drag ready and velocity active, the velocity cursor is
                // shown.
                if (this._grabAndDragSplitCellDividerCapability.Active)
                {
                    cursor = this._grabAndDragSplitCellDividerCapability.Cursor;
                }
                else if (this._grabAndDragPtzCapability.Active)
                {
                    cursor = this._grabAndDragPtzCapability.Cursor;
                }
                else if (this._velocityPtzCapability.Active)
                {
                    cursor = this._velocityPtzCapability.Cursor;
                }
                else if (this._grabAndDragSplitCellDividerCapability.IsReadyForMouseAction)
                {
                    cursor = this._grabAndDragSplitCellDividerCapability.Cursor;
                }
                else if (this._grabAndDragPtzCapability.IsReadyForMouseAction)
                {
                    cursor = this._grabAndDragPtzCapability.Cursor;
                }
                else if (this._clickToCenterCapability.IsReadyForMouseAction)
                {
                    cursor = this._clickToCenterCapability.Cursor;
                }
            }

            CursorHelper.OverrideCursor(cursor);
        }

        private void StopPtz()
        {
            // A cancelled token stays cancelled, so without the new source any loop started by a
            // later button press would exit at once.
            this._ptzCancellationTokenSource.Cancel();
            this._ptzCancellationTokenSource = new CancellationTokenSource();
        }

        private async Task PtzLoop(CancellationToken cancellationToken)
        {
            // Cancellation is checked only here, so a loop finishes its current delay or
            // DoMousePtz call before it ends.
            while (this._isMouseOverCell && !cancellationToken.IsCancellationRequested)
            {
                // Moves received while DoMousePtz runs are not queued; only the newest is
                // processed next. With moves every 10 ms and a 50 ms capability call, about five
                // moves arrive during the call and four of them are skipped.
                if (this._lastMouseEventArgs == this._currentMouseEventArgs)
                {
                    await Task.Delay(STATIONARY_MOUSE_DELAY);
                    continue;
                }

                // There is no delay after a processed move, so a steady stream of moves is handled
                // back to back.
                await this.DoMousePtz(this._currentMouseEventArgs);
            }
        }

        private async Task DoMousePtz(MouseEventArgs eventArgs)
        {
            if (this.IsPtzAvailable)
            {
                // Same priority order as the button handlers: divider, grab-and-drag, velocity,
                // then click-to-center.
                if (!await this._grabAndDragSplitCellDividerCapability.OnMouseMove(eventArgs))
                {
                    if (!await this._grabAndDragPtzCapability.OnMouseMove(eventArgs))
                    {
                        if (!await this._velocityPtzCapability.OnMouseMove(eventArgs))
                        {
                            await this._clickToCenterCapability.OnMouseMove(eventArgs);
                        }
                    }
                }
            }

            // Recorded even when PTZ is not available, or the loop would keep seeing a changed
            // event and call again with no delay.
            this._lastMouseEventArgs = eventArgs;
        }

        /// <summary>
        /// The old instance is disposed and unsubscribed before the new one is stored and
        /// subscribed, so the manager stops listening to a capability once it is replaced.
        /// </summary>
        private void Swap(ref IMousePtzCapability capability, IMousePtzCapability newCapability)
        {
            this.Dispose(capability);

            capability = newCapability;
            this.Initialize(capability);
        }

        private void Initialize(IMousePtzCapability capability)
        {
            capability.MouseCaptured += this.MousePtzCapability_MouseCaptured;
            capability.MouseReleased += this.MousePtzCapability_MouseReleased;
            capability.PropertyChanged += this.MousePtzCapability_PropertyChanged;
        }

        private void Dispose(IMousePtzCapability capability)
        {
            // The capability is disposed first, and its handlers are removed afterwards.
            capability.Dispose();
            capability.MouseCaptured -= this.MousePtzCapability_MouseCaptured;
            capability.MouseReleased -= this.MousePtzCapability_MouseReleased;
            capability.PropertyChanged -= this.MousePtzCapability_PropertyChanged;
        }

        private void MousePtzCapability_MouseCaptured(object sender, EventArgs e)
        {
            MouseCaptured?.Invoke(this, EventArgs.Empty);
        }

        private void MousePtzCapability_MouseReleased(object sender, EventArgs e)
        {
            MouseReleased?.Invoke(this, EventArgs.Empty);
        }

        private void MousePtzCapability_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Cursor changes trigger a refresh; other property changes are ignored.
            if (e.PropertyName.Equals(CURSOR_PROPERTY_NAME))
            {
                this.RefreshCursor();
            }
        }

        /// <summary>
        /// Presses and releases whose original source sits inside a CellHoverControlsView or a
        /// CellCameraNameLabel are not passed to the capabilities.
        /// </summary>
        private Boolean IsClickAllowedAtLocation(MouseEventArgs eventArgs)
        {
            var originalSource = (DependencyObject)eventArgs.OriginalSource;
            var cellHoverControlsView = originalSource.FindVisualParent<CellHoverControlsView>();
            var cellCameraNameLabel = originalSource.FindVisualParent<CellCameraNameLabel>();

            return cellHoverControlsView == null && cellCameraNameLabel == null;
        }
    }
}
