// Stand-in for the video server's client SDK (Dranetia.Serenity): the answer of a client to a client push (the
// launch reply under "data", the request it answers and the push's client id).
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewClientPushAckEvent : ISerNewEvent
    {
        public SerNewClientPushAckEvent(object reply, string workstationId, string userName, Guid requestId, DateTime time, string clientId)
        {
            SourceDeviceID = workstationId;
            SourceUserName = userName;
            Properties = new Dictionary<string, object>
            {
                ["data"] = SerDataObjectHelper.SerializeSerDataObject(reply),
                ["request_id"] = requestId.ToString(),
                ["client_id"] = clientId,
                ["time"] = time.ToUniversalTime().ToString("o")
            };
        }

        public string SituationType => "system/client_push_ack";

        public string SourceDeviceID { get; }

        public string SourceUserName { get; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; }
    }
}
