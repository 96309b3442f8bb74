using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// <see cref="IDispatcher"/> over one WPF <see cref="Dispatcher"/> (the base of <see cref="ApplicationDispatcher"/>).
    /// With no dispatcher the work runs on the calling thread.
    /// </summary>
    public abstract class DispatcherBase : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        protected DispatcherBase(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public virtual Dispatcher UnderlyingDispatcher => _dispatcher;

        public bool CheckAccess() => UnderlyingDispatcher == null || UnderlyingDispatcher.CheckAccess();

        public void Dispatch(Action action, DispatcherPriority priority)
        {
            if (CheckAccess())
            {
                action();
            }
            else
            {
                UnderlyingDispatcher.BeginInvoke(action, priority);
            }
        }

        public void Dispatch(Action action)
        {
            if (CheckAccess())
            {
                action();
            }
            else
            {
                UnderlyingDispatcher.BeginInvoke(action);
            }
        }

        public Task DispatchAsync(Action action)
        {
            if (CheckAccess())
            {
                action();
                return Task.CompletedTask;
            }
            return UnderlyingDispatcher.InvokeAsync(action).Task;
        }

        public void Invoke(Action action) => Invoke(action, DispatcherPriority.Send);

        public void Invoke(Action action, DispatcherPriority priority)
        {
            if (CheckAccess())
            {
                action();
            }
            else
            {
                UnderlyingDispatcher.Invoke(priority, action);
            }
        }

        public T Invoke<T>(Func<T> func) => CheckAccess() ? func() : UnderlyingDispatcher.Invoke(func);

        public Task InvokeAsync(Action action) => InvokeAsync(action, DispatcherPriority.Normal);

        public Task InvokeAsync(Action action, DispatcherPriority priority)
        {
            if (UnderlyingDispatcher == null)
            {
                action();
                return Task.CompletedTask;
            }
            return UnderlyingDispatcher.InvokeAsync(action, priority).Task;
        }

        public Task<T> InvokeAsync<T>(Func<T> func) => InvokeAsync(func, DispatcherPriority.Normal);

        public Task<T> InvokeAsync<T>(Func<T> func, DispatcherPriority priority)
        {
            if (UnderlyingDispatcher == null)
            {
                return Task.FromResult(func());
            }
            return UnderlyingDispatcher.InvokeAsync(func, priority).Task;
        }

        public void BeginInvoke(Action action)
        {
            if (UnderlyingDispatcher == null)
            {
                action();
            }
            else
            {
                UnderlyingDispatcher.BeginInvoke(action);
            }
        }

        public T Dispatch<T>(Func<T> func) => Invoke(func);
    }
}
