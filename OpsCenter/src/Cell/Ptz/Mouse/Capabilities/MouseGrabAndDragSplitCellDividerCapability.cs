/*
 * Lets the user drag the divider of a split cell with the mouse. NotifyMouseMove hit-tests the
 * pointer against the divider and picks the cursor. A left press while over the divider sets the
 * active flag and raises MouseCaptured. While active, OnMouseMove writes the pointer's height
 * fraction to the split cell's DividerPosition. A left release or TurnOff clears the flag and
 * raises MouseReleased. Move events are acted on only when their Source is a Border.
 */
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Windows;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseGrabAndDragSplitCellDividerCapability : BaseMousePtzCapability
    {
        private readonly IScheduler _uiScheduler;
        private bool _isActive;
        private bool _isOverDivider;
        /// <summary>
        /// Pixel margins: a drag within 60 px of the top snaps the divider to 0, and one within 90
        /// px of the bottom snaps it to 1.
        /// </summary>
        public static readonly double MIN_DIVIDER_POS_FROM_TOP = 60;
        public static readonly double MAX_DIVIDER_POS_FROM_BOTTOM = 90;

        public override bool IsMouseAbleToBeManaged => _isActive;
        public override bool Active => _isActive;
        public override bool IsReadyForMouseAction => _isOverDivider;

        public MouseGrabAndDragSplitCellDividerCapability(ICanMousePtz mousePtzAble, IScheduler uiScheduler) 
            : base(mousePtzAble)
        {
            _uiScheduler = uiScheduler;
        }

        public override Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            var captured = false;

            // Capture starts only if the last NotifyMouseMove found the pointer over the divider,
            // so that call must come before the press.
            if (_isOverDivider)
            {
                _isActive = true;
                FireMouseCaptured();
                captured = true;
            }

            return Task.FromResult(captured);
        }

        public override Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            // Read before TurnOff, which clears _isActive, so the result is true only if a drag
            // was in progress.
            var wasCaptured = _isActive;
            TurnOff();
            return Task.FromResult(wasCaptured);
        }

        public override void NotifyMouseMove(MouseEventArgs eventArgs)
        {
            var container = eventArgs?.Source as IInputElement;
            if (container is Border)
            {
                var position = eventArgs.GetPosition(container);
                _isOverDivider = IsOverDivider(position);

                // When the capability is neither active nor over the divider, the cursor is left
                // as it was.
                if (_isActive)
                {
                    Cursor = CursorHelper.GrabberClickCursor;
                }
                else if (_isOverDivider)
                {
                    Cursor = CursorHelper.VerticalScaleCursor;
                }
            }
        }

        public override async Task<bool> OnMouseMove(MouseEventArgs eventArgs)
        {
            var result = false;
            
            var container = eventArgs?.Source as IInputElement;
            if (container is Border)
            {
                var position = eventArgs.GetPosition(container);

                if (_isActive)
                {
                    var size = ((IHaveSize) MousePtzAble).GetSize();
                    var correctedPosY = position.Y;

                    // Example with height 400: y = 50 gives 0, y = 320 exceeds 310 and gives 400,
                    // and y = 200 stays, so DividerPosition becomes 0, 1.0 or 0.5.
                    if (position.Y < MIN_DIVIDER_POS_FROM_TOP)
                    {
                        correctedPosY = 0;
                    }
                    else if (position.Y > size.Height - MAX_DIVIDER_POS_FROM_BOTTOM)
                    {
                        correctedPosY = size.Height;
                    }

                    var dividerPosition = (correctedPosY / size.Height);
                    ((ICanPtz)MousePtzAble).PtzController.SplitCell.DividerPosition = dividerPosition;
                }
            }

            return result;
        }

        public override Task TurnOff()
        {
            if (_isActive)
            {
                _isActive = false;
                // After a release the grab cursor is shown rather than cleared.
                Cursor = CursorHelper.GrabberCursor;
                FireMouseReleased();
            }
            
            return Task.FromResult(true);
        }

        /// <summary>
        /// Converts the pixel point to fractions of the cell size before the hit test; for example,
        /// (300, 200) in a 600 x 400 cell becomes (0.5, 0.5).
        /// </summary>
        private bool IsOverDivider(Point point)
        {
            var size = ((IHaveSize)MousePtzAble).GetSize();
            var x = (point.X / size.Width);
            var y = (point.Y / size.Height);
            var relativePoint = new Point(x, y);

            return ((ICanPtz)MousePtzAble).PtzController.SplitCell.IsPointOnDivider(relativePoint);
        }
    }
}
