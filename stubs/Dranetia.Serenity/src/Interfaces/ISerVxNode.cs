// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>A member node of a server cluster.</summary>
    public interface ISerVxNode
    {
        string Host { get; }

        VxConfigStatus Status { get; }

        string NodeType { get; }
    }
}
