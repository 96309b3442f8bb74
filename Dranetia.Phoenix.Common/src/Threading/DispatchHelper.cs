using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Runs an action on the thread of a dispatcher object (an Application, a window, a control): at once when
    /// the caller is on that thread, else through its dispatcher.
    /// </summary>
    public static class DispatchHelper
    {
        public static void DispatchIfNeeded(this DispatcherObject target, Action action)
        {
            Dispatcher dispatcher = target?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        public static void DispatchIfNeeded(Action action) => DispatchIfNeeded(Application.Current, action);

        public static void DispatchIfNeeded(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess()) action();
            else dispatcher.Invoke(action);
        }

        public static T DispatchIfNeeded<T>(this DispatcherObject target, Func<T> func)
        {
            Dispatcher dispatcher = target?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? func() : dispatcher.Invoke(func);
        }

        public static Task DispatchIfNeededAsync(DispatcherObject target, Action action)
        {
            Dispatcher dispatcher = target?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return Task.CompletedTask;
            }
            return dispatcher.InvokeAsync(action).Task;
        }

        public static Task DispatchIfNeededAsync(Action action) => DispatchIfNeededAsync(Application.Current, action);

        /// <summary>Queues the action on the target's dispatcher at the priority (to run after work of a higher one, such as layout).</summary>
        public static Task DispatchIfNeededAsync(DispatcherObject target, Action action, DispatcherPriority priority)
        {
            Dispatcher dispatcher = target?.Dispatcher;
            if (dispatcher == null)
            {
                action();
                return Task.CompletedTask;
            }
            return dispatcher.InvokeAsync(action, priority).Task;
        }

        /// <summary>The function's result, read on the dispatcher's thread (at once when the caller is on it).</summary>
        public static T DispatchIfNeeded<T>(this Dispatcher dispatcher, Func<T> func)
        {
            return dispatcher == null || dispatcher.CheckAccess() ? func() : dispatcher.Invoke(func);
        }
    }
}
