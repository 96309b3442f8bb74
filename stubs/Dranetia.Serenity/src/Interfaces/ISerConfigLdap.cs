// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Utils;

    public interface ISerConfigLdap
    {
        string BaseDn { get; set; }

        bool Enabled { get; set; }

        bool? LdapUsersAndRoles { get; set; }

        string ObjectClasses { get; set; }

        Task<SerenityResponse> SaveAsync();

        string SearchAttributes { get; set; }

        string SearchDn { get; set; }

        string SearchDnPassword { get; set; }

        string ServerName { get; set; }

        int ServerPort { get; set; }

        bool ServerTlsEnabled { get; set; }

        string SingleSignOnDomain { get; set; }

        bool SingleSignOnEnabled { get; set; }

        bool TwoStageBinding { get; set; }

        Task<SerenityResponse> ValidateLdapServer(string username, string password);

        string VxRootDn { get; set; }

        string VxSystemDn { get; set; }
    }
}
