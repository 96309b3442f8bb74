using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Runs work on the UI thread; view models take it in their constructors so that tests can run the work inline.
    /// </summary>
    public interface IDispatcher
    {
        Dispatcher UnderlyingDispatcher { get; }

        bool CheckAccess();

        /// <summary>Runs the action now when on the UI thread, else queues it there.</summary>
        void Dispatch(Action action);

        void Dispatch(Action action, DispatcherPriority priority);

        /// <summary>Runs the action on the UI thread and completes when it has run.</summary>
        Task DispatchAsync(Action action);

        void Invoke(Action action);

        void Invoke(Action action, DispatcherPriority priority);

        T Invoke<T>(Func<T> func);

        Task InvokeAsync(Action action);

        Task InvokeAsync(Action action, DispatcherPriority priority);

        Task<T> InvokeAsync<T>(Func<T> func);

        Task<T> InvokeAsync<T>(Func<T> func, DispatcherPriority priority);

        void BeginInvoke(Action action);

        /// <summary>Runs the function on the UI thread (at once when already there) and returns its result.</summary>
        T Dispatch<T>(Func<T> func);
    }
}
