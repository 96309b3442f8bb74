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
    }
}
