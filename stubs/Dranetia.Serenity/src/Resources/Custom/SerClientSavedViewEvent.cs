// Stand-in for the video server's client SDK (Dranetia.Serenity): a client event of the saved-view history (a
// workspace or tab sent to other clients).
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerClientSavedViewEvent : ISerNewEvent
    {
        public SerClientSavedViewEvent(string savedViewName, string savedViewType, bool forceAcceptance, string situationType,
            string workstationId, string userName, DateTime time)
        {
            SituationType = situationType;
            SourceDeviceID = workstationId;
            SourceUserName = userName;
            Properties = new Dictionary<string, object>
            {
                ["saved_view_name"] = savedViewName,
                ["saved_view_type"] = savedViewType,
                ["force_acceptance"] = forceAcceptance,
                ["time"] = time.ToUniversalTime().ToString("o")
            };
        }

        public string SituationType { get; }

        public string SourceDeviceID { get; }

        public string SourceUserName { get; }

        public IEnumerable<KeyValuePair<string, object>> Properties { get; }
    }
}
