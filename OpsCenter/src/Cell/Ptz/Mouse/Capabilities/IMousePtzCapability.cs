/*
 * One mouse-driven PTZ behaviour. It receives button, move, wheel and enter/leave events, raises
 * events when it captures or releases the mouse, and exposes a cursor and an active state. The
 * button, move and wheel handlers return bool tasks.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public interface IMousePtzCapability : IDisposable, INotifyPropertyChanged
    {
        event EventHandler MouseCaptured;
        event EventHandler MouseReleased;
        bool IsMouseAbleToBeManaged { get; }
        
        Cursor Cursor { get; }
        bool Active { get; }
        bool IsReadyForMouseAction { get; }
        Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs);
        Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs);
        /// <summary>
        /// Synchronous notification, alongside the awaitable OnMouseMove.
        /// </summary>
        void NotifyMouseMove(MouseEventArgs eventArgs);
        Task<bool> OnMouseMove(MouseEventArgs eventArgs);
        Task<bool> OnMouseWheel(MouseWheelEventArgs eventArgs);
        Task OnMouseEnterView(MouseEventArgs eventArgs);
        Task OnMouseLeaveView(MouseEventArgs eventArgs);
        Task TurnOff();
    }
}
