// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewEvent : ISerNewEvent
    {
        public string SituationType { get; set; }

        public string SourceDeviceID { get; set; }

        public string SourceUserName { get; set; }

        public System.DateTime Time { get; set; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; set; }
    }
}
