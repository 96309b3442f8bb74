// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerConfigAuth
    {
        bool HasEditPasswordLink { get; }

        bool HasEditUserLink { get; }

        int PasswordExpirationDays { get; set; }

        bool PasswordExpirationEnabled { get; set; }

        Task<Dranetia.Serenity.Resources.ConfigAuthResponse> SetPassword(string password);

        Task<Dranetia.Serenity.Resources.ConfigAuthResponse> SetUser(SerNewUser arg0);

        Task<bool> SaveAsync();
    }
}
