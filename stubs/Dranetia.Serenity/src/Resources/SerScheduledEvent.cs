// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>An event that a push-event schedule trigger raises.</summary>
    public class SerScheduledEvent
    {
        public string Name { get; set; }

        public string Metadata { get; set; }

        public int ExpirationSeconds { get; set; }
    }
}
