using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.DataTypes.Extensions;
using Xunit;

namespace Dranetia.Phoenix.DataTypes.Tests
{
    public class SwappableQueueTests
    {
        private class Job : ISwappable<Job>, IEquatable<Job>
        {
            public Job(string kind, bool canSwap) { Kind = kind; CanSwap = canSwap; }
            public string Kind { get; }
            public bool CanSwap { get; }
            public bool Swapped { get; private set; }
            public void OnSwapped() { Swapped = true; }
            public bool Equals(Job other) { return other != null && other.Kind == Kind; }
        }

        [Fact]
        public void A_later_equal_swappable_job_takes_the_waiting_ones_place()
        {
            var queue = new SwappableQueue<Job>();
            var pending = new BlockingSwappableCollection<Job>(queue);
            var firstPlay = new Job("play", true);
            var stop = new Job("stop", false);
            var secondPlay = new Job("play", true);

            pending.Add(new StrongBox<Job>(firstPlay));
            pending.Add(new StrongBox<Job>(stop));
            pending.Add(new StrongBox<Job>(secondPlay));

            Assert.Equal(2, pending.Count);
            Assert.Equal(1, queue.SwapCounter);
            Assert.True(firstPlay.Swapped);
            pending.CompleteAdding();
            Assert.Equal(new[] { secondPlay, stop },
                pending.GetConsumingEnumerable(System.Threading.CancellationToken.None).Select(b => b.Value).ToArray());
        }

        [Fact]
        public void Jobs_that_cannot_swap_all_stay_queued_in_order()
        {
            var queue = new SwappableQueue<Job>();
            var jobs = Enumerable.Range(0, 3).Select(_ => new Job("stop", false)).ToList();

            foreach (var job in jobs)
            {
                queue.TryAdd(new StrongBox<Job>(job));
            }

            Assert.Equal(0, queue.SwapCounter);
            Assert.Equal(jobs, queue.ToArray().Select(b => b.Value));
            Assert.DoesNotContain(jobs, j => j.Swapped);
        }
    }
}
