// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;

    /// <summary>A schedule trigger that raises events.</summary>
    public class SerScheduleTriggerPushEvent
    {
        public List<SerScheduledEvent> Events { get; } = new List<SerScheduledEvent>();
    }
}
