// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerAnalyticSessions
    {
        bool HasAddAnalyticSessionPermission { get; }
    }
}
