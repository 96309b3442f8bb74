using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Instrumentation.Dispatcher
{
    /// <summary>
    /// Queues work on a given dispatcher, at a given priority.
    /// </summary>
    public static class DispatcherWrapper
    {
        public static Task InvokeAsync(Action action, System.Windows.Threading.Dispatcher dispatcher, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            return dispatcher.InvokeAsync(action, priority).Task;
        }
    }
}
