// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerError
    {
        Dranetia.Serenity.Exceptions.SerenityCode Code { get; }

        string Message { get; }

        /// <summary>True when the server refused a login only because the password must be changed first.</summary>
        bool CanChangePassword { get; }

        /// <summary>Changes the password of the refused account, which lets its next login through.</summary>
        Task ChangePassword(string username, string currentPassword, string newPassword);
    }
}
