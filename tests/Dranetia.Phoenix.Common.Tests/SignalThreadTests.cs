using System;
using System.Threading;
using Dranetia.Phoenix.Common.Threading;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class SignalThreadTests
    {
        [Fact]
        public void SignalsDuringARunFoldIntoOneMoreRun()
        {
            int runs = 0;
            var firstRunStarted = new ManualResetEventSlim();
            var releaseFirstRun = new ManualResetEventSlim();
            var secondRunDone = new ManualResetEventSlim();
            using (var thread = new SignalThread(() =>
            {
                int run = Interlocked.Increment(ref runs);
                if (run == 1)
                {
                    firstRunStarted.Set();
                    releaseFirstRun.Wait(TimeSpan.FromSeconds(5));
                }
                else
                {
                    secondRunDone.Set();
                }
            }))
            {
                thread.Start();
                thread.Signal();
                Assert.True(firstRunStarted.Wait(TimeSpan.FromSeconds(5)));

                thread.Signal();
                thread.Signal();
                thread.Signal();
                releaseFirstRun.Set();

                Assert.True(secondRunDone.Wait(TimeSpan.FromSeconds(5)));
                Thread.Sleep(200);
                Assert.Equal(2, runs);
            }
        }
    }
}
