using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Prime.Salvo
{
    /// <summary>
    /// Tracks pending replies for saved-view launches by request id; each wait lasts for the fixed
    /// timeout in LaunchReply.
    /// </summary>
    public class LaunchReplyWaiter
    {
        private readonly ConcurrentDictionary<Guid, LaunchReply> _ackWaits;

        public LaunchReplyWaiter()
        {
            _ackWaits = new ConcurrentDictionary<Guid, LaunchReply>();
        }


        public async Task WaitForReplies(Guid requestId, SavedViewLauncher.IHandlesLaunchReplyStatus statusAcceptor)
        {
            // Make sure there isn't already a wait we're overwriting.  This is extremely unlikely, but possible.
            // We could try to use AddOrUpdate, but we don't want to dispose of it, because something else is waiting.
            // Really, we're just dealing with a possible programming error.
            var ackWait = new LaunchReply(statusAcceptor);
            // A duplicate request id is logged and that call returns at once; the earlier wait
            // keeps running untouched.
            if (!_ackWaits.TryAdd(requestId, ackWait))
            {
                Log.Warn("Could not start ack wait. This should never happen.");
            }
            else
            {
                using (ackWait)
                {
                    // The wait always runs the full timeout and is not cut short by early replies,
                    // so replies can arrive throughout the window.
                    await ackWait.Wait();
                    // Timeout is reported even after replies have arrived, because it runs once
                    // the fixed delay ends.
                    ackWait.SendTimeout(requestId);
                }
                // Don't dispose, because it was already disposed above.
                LaunchReply ignore;
                // Removal happens after disposal, so a reply arriving in between is still found
                // but ignored because the acceptor is null.
                _ackWaits.TryRemove(requestId, out ignore);
            }
        }

        public void ReceivedReply(Guid requestId, ISerLaunchReply serLaunchReply)
        {
            LaunchReply ackWait;
            if (_ackWaits.TryGetValue(requestId, out ackWait))
            {
                Log.DebugFormat2("Got Client Push Ack for request {0} with status {1}", requestId, serLaunchReply.Status);
                ackWait.ReceivedReply(requestId, serLaunchReply);
            }
            else
            {
                // Replies for unknown or already completed request ids are dropped.
                Log.DebugFormat1("Could not find reply waiter for {0}. Probably not a request I sent.", requestId);
            }
        }
    }
}
