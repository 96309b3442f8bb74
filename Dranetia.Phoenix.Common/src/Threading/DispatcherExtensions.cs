using System;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>Reading a value on the dispatcher's thread.</summary>
    public static class DispatcherExtensions
    {
        /// <summary>Runs the function on the dispatcher's thread, waits for it and returns its result.</summary>
        public static T Dispatch<T>(this IDispatcher dispatcher, Func<T> func) => dispatcher.Invoke(func);

        /// <summary>The same, for the callers that also name their file and line.</summary>
        public static T Dispatch<T>(this IDispatcher dispatcher, Func<T> func, string callerFile, int callerLine) => dispatcher.Dispatch(func);

        /// <summary>Queues the action on the dispatcher's thread, for the callers that also name their file and line.</summary>
        public static void Dispatch(this IDispatcher dispatcher, Action action, string callerFile, int callerLine) => dispatcher.Dispatch(action);
    }
}
