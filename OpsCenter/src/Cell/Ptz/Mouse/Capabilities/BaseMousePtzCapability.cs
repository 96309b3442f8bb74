/*
 * Gives mouse-driven PTZ capabilities their default behaviour. By default every mouse hook returns
 * a completed task with false or does nothing, and every state flag reports false, so a subclass
 * overrides only the events it handles. Subclasses share the wrapped ICanMousePtz target and set
 * Cursor. They raise MouseCaptured and MouseReleased through the Fire helpers. They send camera
 * commands through DoPtz, which gates the command, can switch PTZ on first and passes known
 * failures to the target's OnException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Exceptions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public abstract class BaseMousePtzCapability : NotifyPropertyChangedBase, IMousePtzCapability
    {
        public event EventHandler MouseCaptured;
        public event EventHandler MouseReleased;

        private readonly ICanMousePtz _mousePtzAble;
        private Cursor _cursor;

        protected ICanMousePtz MousePtzAble => _mousePtzAble;
        /// <summary>
        /// True when the target keeps mouse PTZ on permanently, or when PTZ mode is currently on.
        /// </summary>
        protected bool IsPtzAvailable => MousePtzAble.IsMousePtzAlwaysOn || IsInPtzMode;
        /// <summary>
        /// The cast requires the ICanMousePtz target to also implement ICanPtz; otherwise it throws
        /// InvalidCastException, here and in DoPtz.
        /// </summary>
        protected bool IsInPtzMode => ((ICanPtz)MousePtzAble).IsPtzStatus;
        protected bool IsInLinkedPtzMode => ((ICanPtz)MousePtzAble).IsInLinkedPtzMode;
        
        public virtual bool IsMouseAbleToBeManaged => false;
        public virtual bool Active => false;
        public virtual bool IsReadyForMouseAction => false;

        public virtual Cursor Cursor
        {
            get { return _cursor; }
            // Only subclasses can assign it, and they do so through the base class's Set helper.
            protected set { Set(ref _cursor, value); }
        }

        public BaseMousePtzCapability(ICanMousePtz mousePtzAble)
        {
            _mousePtzAble = mousePtzAble;
        }

        public virtual Task<bool> OnMouseLeftButtonDown(MouseButtonEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> OnMouseLeftButtonUp(MouseEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }

        public virtual void NotifyMouseMove(MouseEventArgs eventArgs)
        {
        }

        public virtual Task<bool> OnMouseMove(MouseEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> OnMouseWheel(MouseWheelEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }
        
        /// <summary>
        /// Returns an already-completed task; the false inside it is not visible through the
        /// non-generic Task type.
        /// </summary>
        public virtual Task OnMouseEnterView(MouseEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }
        
        public virtual Task OnMouseLeaveView(MouseEventArgs eventArgs)
        {
            return Task.FromResult(false);
        }

        public virtual Task TurnOff()
        {
            return Task.FromResult(false);
        }
        
        public virtual void Dispose()
        {
        }

        protected void ResetCursor()
        {
            Cursor = null;
        }

        protected void FireMouseCaptured()
        {
            MouseCaptured?.Invoke(this, EventArgs.Empty);
        }

        protected void FireMouseReleased()
        {
            MouseReleased?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs a PTZ command only if the target accepts the given user playback action and reports
        /// PTZ as available; otherwise it returns without invoking action.
        /// </summary>
        protected async Task DoPtz(Func<IPtzController, Task> action, UserPlaybackAction userPlaybackAction, bool autoEnablePtz = true)
        {
            if (!MousePtzAble.OnPerformingUserPlaybackAction(userPlaybackAction) ||
                !((ICanPtz)MousePtzAble).IsPtzAvailable)
            {
                return; //don't perform action
            }

            // Single & evaluates both operands. PTZ is switched on before the command when it is
            // off and autoEnablePtz is true, and left as it is when autoEnablePtz is false.
            if (!IsInPtzMode & autoEnablePtz)
            {
                ((ICanPtz)MousePtzAble).TurnPtzOn();
            }
            
            // Only these three exception types are caught and handed to the target's OnException;
            // any other exception propagates to whoever awaits DoPtz.
            try
            {
                await action.Invoke(((ICanPtz)MousePtzAble).PtzController);
            }
            catch (SerenityException ex)
            {
                ((ICanPtz)MousePtzAble).OnException(ex);
            }
            catch (HttpRequestException ex)
            {
                Log.DebugException(ex);
                ((ICanPtz)MousePtzAble).OnException(ex);
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException("PTZ command failed, this exception is typically a timeout.", ex);
                ((ICanPtz)MousePtzAble).OnException(ex);
            }
        }
    }
}
