// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum LaunchReplyStatus
    {
        Failed,
        Launched,
        Accepted,
        Denied,
        Timeout,
        NotConnected,
        Error,
        TerminalAccepted,
        ForceDisplay,
        Rejected,
    }
}
