using System;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// The dispatch calls that also name the calling file and line (for the log of a slow or failing call).
    /// </summary>
    public static class DispatcherExtensions
    {
        /// <summary>Runs the function on the dispatcher's thread and gives its result.</summary>
        public static T Dispatch<T>(this IDispatcher dispatcher, Func<T> func, string callerFile, int callerLine)
        {
            return dispatcher.Invoke(func);
        }
    }
}
