using System;
using System.Diagnostics;
using System.Threading;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// A scope that may be entered several times at once (a batch of changes, say): it is active while any
    /// <see cref="Context"/> from <see cref="Begin"/> is still open, and raises <see cref="Ended"/> when the last
    /// one closes.
    /// </summary>
    public class SimpleScope
    {
        private int _depth;

        public event EventHandler Ended;

        public bool IsActive => Volatile.Read(ref _depth) > 0;

        public Context Begin()
        {
            Interlocked.Increment(ref _depth);
            return new Context(this);
        }

        private void End()
        {
            if (Interlocked.Decrement(ref _depth) == 0)
            {
                Ended?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>One entry into the scope; disposing it leaves the scope.</summary>
        public sealed class Context : IDisposable
        {
            private readonly Stopwatch _watch = Stopwatch.StartNew();
            private SimpleScope _scope;

            internal Context(SimpleScope scope)
            {
                _scope = scope;
            }

            public long ElapsedMilliseconds => _watch.ElapsedMilliseconds;

            public void Dispose()
            {
                SimpleScope scope = Interlocked.Exchange(ref _scope, null);
                scope?.End();
            }
        }
    }
}
