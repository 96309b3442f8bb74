// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using Dranetia.Serenity.Interfaces;
    using System.Collections.Generic;
    public class SerNewClientPushEvent : ISerNewEvent
    {
        public const string PayloadKey = "payload_data";
        public const string PayloadTypeKey = "payload_type";
        public const string RequestIdKey = "request_id";

        public SerNewClientPushEvent()
        {
        }

        /// <summary>A client push ("system/client_push") from this workstation, carrying its payload, type and request id.</summary>
        public SerNewClientPushEvent(object payloadData, object payloadType, string sourceDeviceId, string sourceUserName, Guid requestId, DateTime time)
        {
            SituationType = "system/client_push";
            SourceDeviceID = sourceDeviceId;
            SourceUserName = sourceUserName;
            Time = time;
            Properties = new Dictionary<string, object> { [PayloadKey] = payloadData, [PayloadTypeKey] = payloadType, [RequestIdKey] = requestId };
        }

        public string SituationType { get; set; }

        public string SourceDeviceID { get; set; }

        public string SourceUserName { get; set; }

        public DateTime Time { get; set; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; set; }
    }
}
