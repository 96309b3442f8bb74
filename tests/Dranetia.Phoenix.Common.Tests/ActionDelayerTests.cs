using System;
using System.Collections.Concurrent;
using System.Threading;
using Dranetia.Phoenix.Common.Threading;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class ActionDelayerTests
    {
        [Fact]
        public void RunsOnlyTheLastActionOnceTheDelayHasPassed()
        {
            var ran = new ConcurrentQueue<int>();
            var done = new ManualResetEventSlim();
            using (IActionDelayer delayer = new SchedulerFactory().GetActionDelayer(TimeSpan.FromMilliseconds(150), false, false))
            {
                delayer.Execute(() => ran.Enqueue(1));
                delayer.Execute(() => ran.Enqueue(2));
                delayer.Execute(() => { ran.Enqueue(3); done.Set(); });

                Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
                Thread.Sleep(300);
                Assert.Equal(new[] { 3 }, ran.ToArray());
            }
        }

        [Fact]
        public void StopCancelsThePendingAction()
        {
            int ran = 0;
            var delayer = new ActionDelayer(TimeSpan.FromMilliseconds(100), false, false);
            delayer.Execute(() => Interlocked.Increment(ref ran));
            delayer.Stop();
            Thread.Sleep(300);
            Assert.Equal(0, ran);
        }
    }
}
