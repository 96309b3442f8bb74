// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    /// <summary>A client event telling the other workstations that a workspace was changed.</summary>
    public class SerClientWorkspaceEvent : ISerNewEvent
    {
        public SerClientWorkspaceEvent(string name, string situationType, string sourceDeviceId, string owner, DateTime time)
        {
            SituationType = situationType;
            SourceDeviceID = sourceDeviceId;
            SourceUserName = owner;
            Properties = new Dictionary<string, object> { ["name"] = name, ["time"] = time };
        }

        public string SituationType { get; }

        public string SourceDeviceID { get; }

        public string SourceUserName { get; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; }
    }
}
