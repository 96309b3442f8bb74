// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    public interface ISerUserAccount
    {
        bool AllowRunAs { get; set; }

        bool BypassLdap { get; set; }

        bool CanEdit { get; }

        bool Enabled { get; set; }

        bool IsWritableFieldReadOnly(string arg0);

        bool PasswordExpirationDisabled { get; set; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();
    }
}
