// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerAnalyticSessions
    {
        bool HasAddAnalyticSessionPermission { get; }

        /// <summary>Creates the session; its id, or null when the server refused it.</summary>
        System.Threading.Tasks.Task<string> CreateNewAnalyticSession(Dranetia.Serenity.Resources.SerNewAnalyticSession newSession);
    }
}
