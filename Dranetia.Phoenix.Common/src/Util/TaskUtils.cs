using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Util
{
    public static class TaskUtils
    {
        /// <summary>
        /// Polls the condition until it holds or the timeout passes; returns whether it held.
        /// </summary>
        public static async Task<bool> WaitOnCondition(int timeoutMilliseconds, int pollMilliseconds, Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds >= timeoutMilliseconds)
                {
                    return false;
                }
                await Task.Delay(pollMilliseconds).ConfigureAwait(false);
            }
            return true;
        }

        /// <summary>
        /// Polls the condition until it gives <paramref name="expectedValue"/> or the timeout passes; returns whether it did.
        /// </summary>
        public static Task<bool> WaitOnCondition(int timeoutMilliseconds, int pollMilliseconds, Func<bool> condition, bool expectedValue)
        {
            return WaitOnCondition(timeoutMilliseconds, pollMilliseconds, () => condition() == expectedValue);
        }
    }
}
