using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.ClientPush
{
    /// <summary>
    /// Publishes a ClientPush event to the event sever
    /// </summary>
    public interface IClientPushEventPublisher
    {
        /// <summary>
        /// Publishes the ClientPush event to the event server and wait for reply via Ack until timeout
        /// </summary>
        /// <param name="payloadData">the payload data of the event</param>
        /// <param name="payloadType">the data type of the payload</param>
        /// <param name="requestId">the requestId associated with the request.  Will be attached to the event data for data matching</param>
        /// <param name="statusAcceptor">the callback to handle the ack</param>
        /// <param name="systemId">its own system id will be used if systemId is null or string.Empty</param>
        /// <returns>its acknowledgement</returns>
        Task<bool> PublishWithAckWait(
            object payloadData, 
            DataType payloadType, 
            Guid requestId,
            IHandlesLaunchReplyStatus statusAcceptor,
            string systemId = null);

        /// <summary>
        /// PubLishes the client event to the event server
        /// </summary>
        /// <param name="payloadData">the payload data of the event</param>
        /// <param name="payloadType">the data type of the payload</param>
        /// <param name="systemId">its own system id will be used if systemId is null or string.Empty</param>
        /// <returns>whether the request was proccessed or not.</returns>
        Task<bool> Publish(
            object payloadData,
            DataType payloadType,
            string systemId = null);
    }

    /// <summary>
    /// Handles a ClientPush event.
    /// The client publishes a ClientPush event to the event server then the event server will send it back to the client which is the publisher or other clients.
    /// ClientPushManager receives the ClientPush event and handles it based on data type of it.
    /// </summary>
    public interface IClientPushManager
    {
        /// <summary>
        /// handles a ClientPush event
        /// </summary>
        /// <param name="evnt">the ClientPush event</param>
        /// <returns>returns whether the data of the event was valid or not</returns>
        Task<bool> HandleClientPushEvent(ISerEvent evnt);
    }
}
