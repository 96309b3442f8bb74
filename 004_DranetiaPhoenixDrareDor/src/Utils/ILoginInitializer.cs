namespace Dranetia.Phoenix.DrareDor.Utils
{
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Model;

    /// <summary>
    /// Responsible for all initialization that needs to be completed once a user logs into the app
    /// </summary>
    public interface ILoginInitializer
    {
        /// <summary>
        /// Logs in and performs the necessary initialization required for the dashboard to function
        /// </summary>
        Task<bool> LoginAndInitialize(SystemModel systemDetails);
    }
}
