// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Resources.Custom;

    public interface ISerDestination
    {
        string MonitorId { get; set; }

        string SystemId { get; }

        /// <summary>The id of the destination device (workstation or monitor wall).</summary>
        string DestinationUuid { get; }

        DestinationTypeEnum DestinationType { get; }
    }
}
