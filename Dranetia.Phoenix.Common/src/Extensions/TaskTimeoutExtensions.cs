using Dranetia.Phoenix.Common.Extensions;

// In the tasks' own namespace: the callers import System.Threading.Tasks, not the common extensions.
namespace System.Threading.Tasks
{
    /// <summary>Awaiting a task with a time limit: the same as TaskExtensions.TimeoutAfter.</summary>
    public static class TaskTimeoutExtensions
    {
        public static Task WithTimeout(this Task task, TimeSpan timeout) => task.TimeoutAfter(timeout);

        public static Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout) => task.TimeoutAfter(timeout);
    }
}
