using System.Security.Cryptography.X509Certificates;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.Util
{
    /// <summary>
    /// The session of the logged-in operator: the system logged in to, the user, the server's
    /// certificate, and the repository of what the connected systems hold.
    /// </summary>
    public interface ISecurityManager
    {
        ISerSystem SerSystem { get; set; }

        ISerUser SerUser { get; set; }

        X509Certificate ServerCertificate { get; set; }

        ISerRepository Repository { get; }
    }
}
