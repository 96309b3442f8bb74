// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces;
    using System.Collections.Generic;
    public class SerNewClientPushEvent : ISerNewEvent
    {
        public string SituationType { get; set; }

        public string SourceDeviceID { get; set; }

        public string SourceUserName { get; set; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; set; }
    }
}
