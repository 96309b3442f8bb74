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

        /// <summary>
        /// True when one of the roles is one of the server's own (internal) roles, whose holders administer the site
        /// </summary>
        bool IsInternalAdmin(System.Collections.Generic.IList<Dranetia.Serenity.Interfaces.ISerRole> roles);

        /// <summary>
        /// After a user's roles changed: when that user is the one signed in to the selected site, signs in again so
        /// that the session's permissions follow the new roles
        /// </summary>
        Task RefreshUserInformation(string userName);
    }
}
