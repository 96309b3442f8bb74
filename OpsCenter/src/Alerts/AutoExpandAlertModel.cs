using System;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Helper class for auto expanding alert in the list!
    /// </summary>
    public class AutoExpandAlertModel
    {
        /// <summary>
        /// The UTC creation time lets a repeat of the same alert still produce a distinct model.
        /// </summary>
        public AutoExpandAlertModel(IAlert alert)
        {
            Alert = alert;
            Timestamp = DateTime.UtcNow;
        }

        public IAlert Alert { get; private set; }

        public DateTime Timestamp { get; private set; }
    }
}
