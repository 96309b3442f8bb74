// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Utils;

    public interface ISerConfigLdap
    {
        object BaseDn { get; set; }

        bool Enabled { get; set; }

        bool? LdapUsersAndRoles { get; set; }

        object ObjectClasses { get; set; }

        Task<bool> SaveAsync();

        object SearchAttributes { get; set; }

        object SearchDn { get; set; }

        string SearchDnPassword { get; set; }

        string ServerName { get; set; }

        int ServerPort { get; set; }

        object ServerTlsEnabled { get; set; }

        object SingleSignOnDomain { get; set; }

        object SingleSignOnEnabled { get; set; }

        object TwoStageBinding { get; set; }

        Task<SerenityResponse> ValidateLdapServer(string username, string password);

        object VxRootDn { get; set; }

        object VxSystemDn { get; set; }
    }
}
