// Stand-in for the video server's client SDK (Dranetia.Serenity): where a launch of saved views goes (a device of a
// system, and optionally one of its monitors).
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces;

    public class SerDestination : ISerDestination
    {
        public string MonitorId { get; set; }

        public string SystemId { get; set; }

        public string DestinationUuid { get; set; }

        public DestinationTypeEnum DestinationType { get; set; }
    }
}
