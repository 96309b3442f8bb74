using System;
using System.Threading;

namespace Dranetia.Phoenix.Common.Events
{
    /// <summary>Marks a resource as in use while any scope from <see cref="BeginUse"/> is open.</summary>
    public class BooleanGateResource
    {
        private int _users;

        public bool IsInUse => Volatile.Read(ref _users) > 0;

        public IDisposable BeginUse()
        {
            Interlocked.Increment(ref _users);
            return new Use(this);
        }

        private sealed class Use : IDisposable
        {
            private BooleanGateResource _owner;

            public Use(BooleanGateResource owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                BooleanGateResource owner = Interlocked.Exchange(ref _owner, null);
                if (owner != null)
                {
                    Interlocked.Decrement(ref owner._users);
                }
            }
        }
    }
}
