// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>A member system to add to a cluster, filled in before it is sent.</summary>
    public interface ISerNewMember
    {
        string Host { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        int Bandwidth { get; set; }

        int Port { get; set; }

        string RtspCapability { get; set; }

        /// <summary>The server's name for a streaming protocol (the client's protocol enum, by member name).</summary>
        string RtspCapabilityToStringConverter(System.Enum capability);
    }
}
