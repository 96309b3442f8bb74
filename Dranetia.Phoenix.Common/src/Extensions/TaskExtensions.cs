using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Helpers for tasks that are started and not awaited, and for awaiting with a time limit.</summary>
    public static class TaskExtensions
    {
        /// <summary>Lets the task run on without awaiting it; a fault is logged instead of being lost.</summary>
        public static async void RunAsync(this Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error("Background task failed", ex);
            }
        }

        /// <summary>Completes with the task, or throws <see cref="TimeoutException"/> once the timeout has passed.</summary>
        public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)).ConfigureAwait(false) != task)
            {
                throw new TimeoutException($"The operation did not complete within {timeout}.");
            }
            await task.ConfigureAwait(false);
        }

        public static async Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout)
        {
            await ((Task)task).TimeoutAfter(timeout).ConfigureAwait(false);
            return task.Result;
        }

        public static Task TimeoutAfter(this Task task, int milliseconds) => task.TimeoutAfter(TimeSpan.FromMilliseconds(milliseconds));

        public static Task<T> TimeoutAfter<T>(this Task<T> task, int milliseconds) => task.TimeoutAfter(TimeSpan.FromMilliseconds(milliseconds));

        /// <summary>Starts the action for every item at once and completes when all have completed.</summary>
        public static Task ForEachTask<T>(this IEnumerable<T> source, Func<T, Task> action) => Task.WhenAll(source.Select(action).ToList());

        /// <summary>Maps every item through an async selector, all at once, keeping the order.</summary>
        public static async Task<IEnumerable<TResult>> SelectAsync<T, TResult>(this IEnumerable<T> source, Func<T, Task<TResult>> selector)
            => await Task.WhenAll(source.Select(selector).ToList()).ConfigureAwait(false);

        /// <summary>
        /// Completes with the task, or throws <see cref="System.OperationCanceledException"/> as soon as the token is
        /// cancelled (the task itself keeps running).
        /// </summary>
        public static async System.Threading.Tasks.Task AllowCancelToInterrupt(this System.Threading.Tasks.Task task, System.Threading.CancellationToken cancellationToken)
        {
            var cancelled = new System.Threading.Tasks.TaskCompletionSource<bool>();
            using (cancellationToken.Register(() => cancelled.TrySetResult(true)))
            {
                if (await System.Threading.Tasks.Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task)
                {
                    throw new System.OperationCanceledException(cancellationToken);
                }
            }

            await task.ConfigureAwait(false);
        }
    }
}
