/*
 * Lets the user pan a camera by dragging inside the PTZ-able part of a cell, and hands other
 * clicks to a shared click-to-center capability. A button down inside that part starts a drag and
 * captures the mouse. Each move then converts the previous and current cursor positions into
 * percentages of the draggable region and sends them as one drag step. A release with no movement,
 * or within 125 ms of the press, is replayed to click-to-center as a synthetic down and up. Moving
 * out of the region or releasing the button ends the drag through TurnOff.
 */
using System;
using Dranetia.Phoenix.Common.Windows;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseGrabAndDragPtzCapability : BaseMousePtzCapability
    {
        private readonly IScheduler _uiScheduler;
        private bool _isActive;
        private Point _previousCursorLocation;
        /// <summary>
        /// Records whether the cursor was last over the PTZ-able portion; button down and
        /// NotifyMouseMove update it, and it decides IsReadyForMouseAction.
        /// </summary>
        private bool _isOverBottomSubCell;
        /// <summary>
        /// Set only after a drag step is sent, so a press and release without motion is treated as
        /// a click.
        /// </summary>
        private bool _hasCursorMoved;
        private DateTime _lastLeftMouseButtonDownTime = DateTime.MinValue;
        private MouseClickToCenterCapability _clickToCenterCapability;

        // When clicking and moving the mouse it's essential to check for a short
        // moment instead of only checking when the mouse is released.
        private static readonly TimeSpan MINIMUM_MOUSE_BUTTON_DOWN_UP_INTERVAL = TimeSpan.FromMilliseconds(125);

        /// <summary>
        /// Stays manageable during an active drag even if PTZ stops being available.
        /// </summary>
        public override bool IsMouseAbleToBeManaged => _isActive || IsPtzAvailable;

        public override bool Active => _isActive;

        public override bool IsReadyForMouseAction => _isOverBottomSubCell;

        public MouseGrabAndDragPtzCapability(ICanMousePtz mousePtzAble, IScheduler uiScheduler, MouseClickToCenterCapability clickToCenterCapability) : base(mousePtzAble)
        {
            _uiScheduler = uiScheduler;
            _clickToCenterCapability = clickToCenterCapability;
        }

        public override Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            var handled = false;

            _hasCursorMoved = false;
            _lastLeftMouseButtonDownTime = DateTime.Now;
            if (eventArgs.Source is IInputElement source)
            {
                var cursorLocation = eventArgs.GetPosition(source);

                if (IsOverPtzAblePortion(cursorLocation))
                {
                    _isOverBottomSubCell = true;
                    _previousCursorLocation = cursorLocation;
                    _isActive = true;

                    FireMouseCaptured();

                    handled = true;
                }
                else
                {
                    // Outside the PTZ-able portion, the press is forwarded to click-to-center and
                    // its result is returned instead.
                    return _clickToCenterCapability.OnMouseLeftButtonDown(eventArgs);
                }
            }

            return Task.FromResult(handled);
        }

        public override async Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            var handled = false;
            if (_isActive)
            {
                var timeBetweenLeftButtonDownUp = DateTime.Now - _lastLeftMouseButtonDownTime;

                // Example: a press at 0 ms, one drag step, and a release at 90 ms; 90 is below
                // 125, so the release is still handled as a click despite the movement.
                if (!_hasCursorMoved || timeBetweenLeftButtonDownUp < MINIMUM_MOUSE_BUTTON_DOWN_UP_INTERVAL)
                {
                    // Click-to-center only honours an up that follows its own down, so a synthetic
                    // left down is sent first.
                    var override1 = await _clickToCenterCapability.OnMouseLeftButtonDown(new MouseButtonEventArgs(eventArgs.MouseDevice, eventArgs.Timestamp, MouseButton.Left));
                    if (override1)
                    { 

                        var override2 = await _clickToCenterCapability.OnMouseLeftButtonUp(eventArgs);
                        handled = override2;
                    }
                }
                else
                {
                    handled = true;
                }

                // Ends the drag before the cursor is chosen, because TurnOff resets the cursor to
                // the grab cursor.
                await TurnOff();
                // Keeps the grab cursor while the pointer is still over the PTZ-able portion;
                // otherwise ResetCursor is called.
                if (IsReadyForMouseAction)
                {
                    Cursor = CursorHelper.GrabberCursor;
                }
                else
                {
                    ResetCursor();
                }

            }
            return handled;
        }

        public override void NotifyMouseMove(MouseEventArgs eventArgs)
        {
            
            // Only moves over a Border update the hover state; the grabbing cursor is shown while
            // a drag is active.
            if (eventArgs?.Source is IInputElement source && source is Border)
            {
                var cursorLocation = eventArgs.GetPosition(source);
                _isOverBottomSubCell = IsOverPtzAblePortion(cursorLocation);

                if (_isActive)
                {
                    Cursor = CursorHelper.GrabberClickCursor;
                }
                else
                {
                    Cursor = CursorHelper.GrabberCursor;
                }
            }

        }

        public override async Task<bool> OnMouseMove(MouseEventArgs eventArgs)
        {
            var handled = false;
            
            if (eventArgs?.Source is IInputElement source1 && source1 is Border)
            {
                var viewSize = MousePtzAble.GetSize();
                var cursorLocation = eventArgs.GetPosition(source1);

                // A move event at an unchanged position is reported as handled without sending a
                // drag step.
                if (cursorLocation.Equals(_previousCursorLocation))
                {
                    return true;
                }
                
                if (!IsOverPtzAblePortion(cursorLocation))
                {
                    // Leaving the PTZ-able portion ends any drag, so the drag step below is
                    // skipped.
                    await TurnOff();
                }
                else if (!_isActive)
                {
                    // Moving over the PTZ-able portion without dragging disarms a pending
                    // click-to-center release.
                    await _clickToCenterCapability.OnMouseLeaveView(eventArgs);
                }

                if (_isActive)
                {
                    var viewWidth = viewSize.Width;
                    // The drag is measured against the bottom sub-cell only, so vertical
                    // percentages relate to its height rather than to the whole view.
                    var viewHeight = GetHeightOfDraggableRegion(viewSize);
                    var previousCursorLocationX = _previousCursorLocation.X;
                    var previousCursorLocationY = TranslateYToDraggableRegion(_previousCursorLocation, viewSize);
                    var cursorLocationX = cursorLocation.X;
                    var cursorLocationY = TranslateYToDraggableRegion(cursorLocation, viewSize);

                    var startInPixels = new Point(previousCursorLocationX, previousCursorLocationY);
                    var endInPixels = new Point(cursorLocationX, cursorLocationY);
                    var viewSubsetSize = new Size(viewWidth, viewHeight);

                    var startInPercents = viewSubsetSize.GetPointInPercentages(startInPixels);
                    var endInPercents = viewSubsetSize.GetPointInPercentages(endInPixels);
                    await DoPtz(p => p.Drag.Drag(startInPercents, endInPercents, false), 
                        UserPlaybackAction.PtzPanning, true);

                    handled = true;
                    _hasCursorMoved = true;
                    // Each step starts from the last position, so consecutive moves send adjacent
                    // segments.
                    _previousCursorLocation = cursorLocation;
                }
            }

            return handled;
        }

        public override Task TurnOff()
        {
            _isActive = false;
            _hasCursorMoved = false;
            Cursor = CursorHelper.GrabberCursor;
            FireMouseReleased();

            return Task.FromResult(true);
        }

        private bool IsOverPtzAblePortion(Point point)
        {
            var viewSize = MousePtzAble.GetSize();

            // Normalises the point to fractions of the view size, which is what
            // IsPointInPtzableView receives.
            var pointX = point.X/viewSize.Width;
            var pointY = point.Y/viewSize.Height;

            var pointNew = new Point(pointX, pointY);
            
            return MousePtzAble.PtzController.SplitCell.IsPointInPtzableView(pointNew);
        }

        private double GetHeightOfDraggableRegion(Size viewSize)
        {
            var heightOfBottomSubCell = MousePtzAble.PtzController.SplitCell.GetHeightOfBottomSubCell(viewSize);
            

            // A zero height from the split cell means there is no bottom sub-cell, so the full
            // view height is used.
            return heightOfBottomSubCell != 0 ? heightOfBottomSubCell : viewSize.Height;
        }

        private double TranslateYToDraggableRegion(Point point, Size viewSize)
        {
            // Shifts Y so that the top of the bottom region is zero. Example: with a view height
            // of 400 and a bottom sub-cell of 100, the region starts at 300, and a cursor at 350
            // maps to 50, half of the region height.
            return point.Y - (viewSize.Height - GetHeightOfDraggableRegion(viewSize));
        }

        
    }
}
