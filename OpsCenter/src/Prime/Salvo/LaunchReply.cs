/*
 * Tracks one launch request. It holds a status handler and forwards each received reply's status,
 * destination UUID and monitor ID to it, and it reports a Timeout status when asked. Dispose
 * clears the handler, after which replies and timeouts are silently dropped.
 */
using Dranetia.Phoenix.UI.Prime.Salvo;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Prime.Salvo
{
    public class LaunchReply : IDisposable
    {
        private static readonly TimeSpan _waitForReplyTimeout = TimeSpan.FromSeconds(30);

        private SavedViewLauncher.IHandlesLaunchReplyStatus _statusAcceptor;

        public LaunchReply(SavedViewLauncher.IHandlesLaunchReplyStatus statusAcceptor)
        {
            _statusAcceptor = statusAcceptor;
        }

        public void Dispose()
        {
            _statusAcceptor = null;
        }

        /// <summary>
        /// Wait 30 seconds for a reply.
        /// </summary>
        public Task Wait()
        {
            return Task.Run(
                async () =>
                {
                    // The task always runs the full thirty seconds; a reply arriving meanwhile
                    // does not end it early.
                    await Task.Delay(_waitForReplyTimeout);
                });
        }

        /// <summary>
        /// Received a reply for a request.
        /// </summary>
        public void ReceivedReply(Guid requestId, ISerLaunchReply serLaunchReply)
        {
            if (_statusAcceptor == null)
            {
                return;
            }
            // Both the monitor ID and the destination UUID are null when the reply carries no
            // Destination.
            string monitorId = serLaunchReply.Destination?.MonitorId;
            _statusAcceptor.HandleReplyStatus(requestId, serLaunchReply.Status, serLaunchReply.Destination?.DestinationUuid, monitorId);
        }

        public void SendTimeout(Guid requestId)
        {
            _statusAcceptor?.HandleReplyStatus(requestId, LaunchReplyStatus.Timeout, null, null);
        }
    }
}
