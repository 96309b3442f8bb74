// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using Dranetia.Serenity.Interfaces;

    public interface ISerLaunchReply
    {
        ISerDestination Destination { get; set; }

        string RequestId { get; set; }

        LaunchReplyStatus Status { get; set; }
    }
}
