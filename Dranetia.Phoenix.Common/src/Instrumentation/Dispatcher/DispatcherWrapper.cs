using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Instrumentation.Dispatcher
{
    /// <summary>
    /// Runs work on a WPF dispatcher (the application's unless one is given) and, while
    /// <see cref="TimingEnabled"/> is set, logs every call whose work held the UI thread longer than
    /// <see cref="SlowCallThreshold"/>, with the caller's name.
    /// </summary>
    public static class DispatcherWrapper
    {
        public static bool TimingEnabled { get; set; }

        public static TimeSpan SlowCallThreshold { get; set; } = TimeSpan.FromMilliseconds(100);

        /// <summary>Runs the action on the dispatcher's thread and waits for it.</summary>
        public static void Invoke(Action action, System.Windows.Threading.Dispatcher dispatcher = null,
            DispatcherPriority priority = DispatcherPriority.Send, [CallerMemberName] string caller = null)
        {
            System.Windows.Threading.Dispatcher target = dispatcher ?? System.Windows.Application.Current?.Dispatcher;
            Action timed = Timed(action, caller);
            if (target == null || target.CheckAccess())
            {
                timed();
            }
            else
            {
                target.Invoke(timed, priority);
            }
        }

        /// <summary>
        /// Queues the action on the dispatcher's thread. On that thread already it runs at once, unless
        /// alwaysQueue asks for it to wait its turn (after layout, say).
        /// </summary>
        public static Task InvokeAsync(Action action, System.Windows.Threading.Dispatcher dispatcher = null,
            DispatcherPriority priority = DispatcherPriority.Normal, bool alwaysQueue = false, [CallerMemberName] string caller = null)
        {
            System.Windows.Threading.Dispatcher target = dispatcher ?? System.Windows.Application.Current?.Dispatcher;
            Action timed = Timed(action, caller);
            if (target == null || (!alwaysQueue && target.CheckAccess()))
            {
                timed();
                return Task.CompletedTask;
            }
            return target.InvokeAsync(timed, priority).Task;
        }

        public static Task<T> InvokeAsync<T>(Func<T> func, System.Windows.Threading.Dispatcher dispatcher = null,
            DispatcherPriority priority = DispatcherPriority.Normal, bool alwaysQueue = false, [CallerMemberName] string caller = null)
        {
            System.Windows.Threading.Dispatcher target = dispatcher ?? System.Windows.Application.Current?.Dispatcher;
            T result = default(T);
            Action timed = Timed(() => result = func(), caller);
            if (target == null || (!alwaysQueue && target.CheckAccess()))
            {
                timed();
                return Task.FromResult(result);
            }
            return target.InvokeAsync(() =>
            {
                timed();
                return result;
            }, priority).Task;
        }

        private static Action Timed(Action action, string caller)
        {
            if (!TimingEnabled)
            {
                return action;
            }
            return () =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                action();
                if (watch.Elapsed > SlowCallThreshold)
                {
                    Log.Debug($"Dispatcher work from {caller} held the UI thread {watch.ElapsedMilliseconds} ms");
                }
            };
        }

        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it; with alwaysQueue it goes through the queue at the
        /// given priority even on that thread, so the work queued before it at a higher priority runs first.
        /// </summary>
        public static void Invoke(Action action, System.Windows.Threading.Dispatcher dispatcher, DispatcherPriority priority,
            bool alwaysQueue, [CallerMemberName] string caller = null)
        {
            System.Windows.Threading.Dispatcher target = dispatcher ?? System.Windows.Application.Current?.Dispatcher;
            if (target == null || !alwaysQueue)
            {
                Invoke(action, target, priority, caller);
                return;
            }
            target.Invoke(Timed(action, caller), priority);
        }
    }
}
