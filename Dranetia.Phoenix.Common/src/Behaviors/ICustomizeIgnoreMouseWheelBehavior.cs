using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// A control that decides itself whether a mouse-wheel turn over it is ignored (passed on to the scrolling parent)
    /// or handled by the control.
    /// </summary>
    public interface ICustomizeIgnoreMouseWheelBehavior
    {
        bool ShouldIgnoreMouseWheel(MouseWheelEventArgs e);
    }
}
