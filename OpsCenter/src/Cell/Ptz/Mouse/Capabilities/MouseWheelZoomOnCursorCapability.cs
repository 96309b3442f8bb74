/*
 * Aims wheel zoom at the cursor position, or at the view center while Ctrl is held or when the
 * source is not an input element.
 */
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseWheelZoomOnCursorCapability : MouseWheelZoomCapability
    {
        private bool IsKeyboardModifierPressed => 
            Keyboard.IsKeyDown(Key.LeftCtrl) || 
            Keyboard.IsKeyDown(Key.RightCtrl);

        public MouseWheelZoomOnCursorCapability(ICanMousePtz mousePtzAble) : base(mousePtzAble)
        { }

        protected override Point GetCenterPoint(MouseWheelEventArgs eventArgs)
        {
            if (IsKeyboardModifierPressed)
                return base.GetCenterPoint(eventArgs);

            if (!(eventArgs.Source is IInputElement clickableControl))
                return DEFAULT_POINT;

            var position = eventArgs.GetPosition(clickableControl);
            var size = MousePtzAble.GetSize();

            // Example: a cursor at (300, 75) in a 600 by 300 view gives (0.5, 0.25).
            var xRelative = position.X / size.Width;
            var yRelative = position.Y / size.Height;

            return new Point(xRelative, yRelative);
        }
    }
}
