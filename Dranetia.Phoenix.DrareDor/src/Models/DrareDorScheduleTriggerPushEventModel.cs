using System.Collections.Generic;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// A schedule trigger that raises events; its events are copied to the server's push-event trigger when the
    /// trigger is added or saved.
    /// </summary>
    public class DrareDorScheduleTriggerPushEventModel : DrareDorScheduleTriggerModel
    {
        public List<SerScheduledEvent> Events { get; } = new List<SerScheduledEvent>();
    }
}
