// Stand-in for the video server's client SDK (Dranetia.Serenity): a logged-in session with one system.
namespace Dranetia.Serenity.Interfaces.Transport
{
    using System;
    using System.Threading.Tasks;

    public interface ISerenityClient : IDisposable, ISerClient
    {
        /// <summary>The system of this session; null once the session is closed.</summary>
        ISerSystem CachedSystem { get; }

        string Version { get; }

        Task<ISerVersions> GetVersionsAsync(bool forceRefresh = false);
    }
}
