using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.Common.Collections;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class SwappableQueueTests
    {
        private sealed class Command : ISwappable<Command>, IEquatable<Command>
        {
            public Command(string target, int value, bool canSwap = true)
            {
                Target = target;
                Value = value;
                CanSwap = canSwap;
            }

            public string Target { get; }

            public int Value { get; }

            public bool CanSwap { get; }

            public bool Swapped { get; private set; }

            public void OnSwapped() => Swapped = true;

            public bool Equals(Command other) => other != null && other.Target == Target;
        }

        [Fact]
        public void ANewerEqualCommandTakesTheWaitingOnesTurnAndOthersQueueBehind()
        {
            var queue = new SwappableQueue<Command>();
            var pending = new BlockingSwappableCollection<Command>(queue);
            var oldSeek = new Command("seek", 1);
            pending.Add(new StrongBox<Command>(oldSeek));
            pending.Add(new StrongBox<Command>(new Command("play", 0)));
            pending.Add(new StrongBox<Command>(new Command("seek", 2)));
            pending.Add(new StrongBox<Command>(new Command("play", 5, canSwap: false)));
            pending.CompleteAdding();

            var taken = pending.GetConsumingEnumerable().Select(box => box.Value.Target + box.Value.Value).ToList();

            Assert.Equal(new[] { "seek2", "play0", "play5" }, taken);
            Assert.True(oldSeek.Swapped);
            Assert.Equal(1, queue.SwapCounter);
            Assert.Throws<InvalidOperationException>(() => pending.Add(new StrongBox<Command>(new Command("x", 0))));
        }
    }
}
