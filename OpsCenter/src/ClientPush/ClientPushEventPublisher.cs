using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Salvo;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.ClientPush
{
    /// <summary>
    /// Creates client push events stamped with this workstation's id and the signed-in user, and
    /// adds them to the repository.
    /// </summary>
    public class ClientPushEventPublisher : IClientPushEventPublisher
    {
        private readonly ISecurityManager _securityManager;
        private readonly ILoginManager _loginManager;
        private readonly LaunchReplyWaiter _launchReplyWaiter;

        public ClientPushEventPublisher(ISecurityManager securityManager,
            ILoginManager loginManager,
            LaunchReplyWaiter launchReplyWaiter)
        {
            _securityManager = securityManager;
            _loginManager = loginManager;
            _launchReplyWaiter = launchReplyWaiter;
        }

        /// <summary>
        /// Sends a client push event and waits for the clients to respond Async.
        /// Will time out if the client push fails to be sent.
        /// </summary>
        /// <param name="payloadData">Data to send to MessageHandler</param>
        /// <param name="payloadType">Type of data being sent to MessageHandler</param>
        /// <param name="requestId">Id used to track the clientpush event</param>
        /// <param name="statusAcceptor">Used to report the status of the saved alert open request</param>
        /// <returns>Result of attempt to send clientpush event</returns>
        public async Task<bool> PublishWithAckWait(object payloadData,
            DataType payloadType,
            Guid requestId,
            Prime.Salvo.SavedViewLauncher.IHandlesLaunchReplyStatus statusAcceptor,
            string systemId = null)
        {
            //start receiving launch replies in the background to make sure there's an ack to get
            _launchReplyWaiter.WaitForReplies(requestId, statusAcceptor).RunAsync();

            Log.Debug($"Waiting for client ack of request {requestId}.");
            ISerNewEvent pushEvent = CreateEvent(payloadData, payloadType, requestId);
            // Returns false rather than throwing when the add fails, because PublishCore catches
            // every exception.
            var eventAdded = await PublishCore(pushEvent, systemId);

            Log.Debug($"Sent ClientPushEvent {requestId}");
            //if the client push event failed to be added to the system
            //call the status acceptor with a failure reply
            if (!eventAdded)
            {
                ISerLaunchReply failedReply = new SerLaunchReply();
                failedReply.Status = LaunchReplyStatus.Failed;
                // A null Destination marks this reply as coming from this workstation rather than
                // from any client.
                failedReply.Destination = null;
                failedReply.RequestId = requestId.ToString();

                _launchReplyWaiter.ReceivedReply(requestId, failedReply);
                Log.Debug("Failed to add event to system.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Send an event async
        /// </summary>
        /// <param name="payloadData">actual data being transferred</param>
        /// <param name="payloadType">client push event type</param>
        /// <param name="systemId">if specified, send the event to that system. If null,
        /// send to all subsystems w/ client push enabled</param>
        public Task<bool> Publish(object payloadData,
            DataType payloadType, string systemId = null)
        {
            // A plain publish waits for no reply, so a fresh request id is enough.
            ISerNewEvent evn = CreateEvent(payloadData, payloadType, Guid.NewGuid());
            return PublishCore(evn, systemId);
        }

        /// <summary>
        /// Publish and ISerNewEvent from serenity
        /// </summary>
        /// <param name="systemId">Target system for the event publish</param>
        private async Task<bool> PublishCore(ISerNewEvent evn, string systemId = null)
        {
            bool result = false;
            try
            {
                // An empty or null system id sends the event to every subsystem rather than to one
                // system.
                if (!string.IsNullOrEmpty(systemId))
                {
                    result = await _securityManager.Repository.Events.AddClientEvent(systemId, evn);
                }
                else
                {
                    result = await _securityManager.Repository.Events.AddClientEvent(evn);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            return result;
        }

        private SerNewClientPushEvent CreateEvent(object payloadData,
            DataType payloadType, Guid requestId)
        {
            // The user name is null when the security manager's SerUser is null.
            var user = ((IEmployeeInfo)_securityManager.SerUser)?.Name;
            // Uses local time (DateTime.Now), not UTC.
            return new SerNewClientPushEvent(payloadData, payloadType, _loginManager.GetWorkstationId(), user, requestId, DateTime.Now);
        }
    }
}
