using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// <see cref="IDispatcher"/> over one WPF <see cref="Dispatcher"/>; the static members run on the
    /// application's dispatcher and time each call when <see cref="TimingEnabled"/> is set.
    /// </summary>
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherWrapper(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>When set, calls through the static members that take longer than 100 ms are logged.</summary>
        public static bool TimingEnabled { get; set; }

        public virtual Dispatcher UnderlyingDispatcher => _dispatcher;

        public bool CheckAccess() => UnderlyingDispatcher == null || UnderlyingDispatcher.CheckAccess();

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
                UnderlyingDispatcher.Invoke(action, priority);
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

        /// <summary>Runs the action on the application's UI thread and waits for it.</summary>
        public static void Invoke(Action action, string caller = null) => Timed(caller, () => Application.Invoke(action));

        /// <summary>Queues the action on the application's UI thread.</summary>
        public static Task InvokeAsync(Action action, string caller = null) => Timed(caller, () => Application.InvokeAsync(action));

        public static Task<T> InvokeAsync<T>(Func<T> func, string caller = null) => Timed(caller, () => Application.InvokeAsync(func));

        private static IDispatcher Application => new ApplicationDispatcher();

        private static T Timed<T>(string caller, Func<T> call)
        {
            if (!TimingEnabled)
            {
                return call();
            }
            var watch = System.Diagnostics.Stopwatch.StartNew();
            T result = call();
            if (watch.ElapsedMilliseconds > 100)
            {
                Logging.Log.Debug($"Dispatcher call {caller} took {watch.ElapsedMilliseconds} ms");
            }
            return result;
        }

        private static void Timed(string caller, Action call) => Timed(caller, () => { call(); return 0; });
    }
}
