/*
 * Polls a condition every deltaWaitMs until it returns the expected value or the summed delays
 * reach maxWaitMs, then reports the result of one final check. With maxWaitMs 100 and deltaWaitMs
 * 30, it waits at most four times.
 */
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    public class TaskUtils
    {
        public static async Task<bool> WaitOnCondition(int maxWaitMs, int deltaWaitMs, Func<bool> condition, bool expected = false)
        {
            int totalWaitTime = 0;
            while (condition.Invoke() != expected && totalWaitTime < maxWaitMs)
            {
                await Task.Delay(deltaWaitMs);
                totalWaitTime += deltaWaitMs;
            }

            return condition.Invoke() == expected;
        }
    }
}
