// Stand-in for the video server's client SDK (Dranetia.Serenity): makes a logged-in client of a system.
namespace Dranetia.Serenity.Interfaces.Transport
{
    using System.Threading.Tasks;

    public interface ISerClientFactory
    {
        /// <summary>Logs in with a user name and password; throws a SerenityException when the server refuses.</summary>
        Task<ISerenityClient> CreateClientAsync(string serverAddress, string username, string password, int serverPort, bool serverUseSSL,
            string clientId, object certificateValidator = null, bool autoRefresh = false, string callLocation = null, string[] supportedVersions = null);

        /// <summary>Logs in with a user name and password at a host given as an address or URI.</summary>
        Task<ISerenityClient> CreateClientAsync(string host, string username, string password, string clientId, string callLocation);

        /// <summary>Resumes a session from the auth token an earlier login handed out.</summary>
        Task<ISerenityClient> CreateClientAsync(string hostUri, string authToken, string callLocation);
    }
}
