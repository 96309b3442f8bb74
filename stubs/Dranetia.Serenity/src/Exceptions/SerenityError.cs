// Stand-in for the video server's client SDK (Dranetia.Serenity): the error body a server answers with.
namespace Dranetia.Serenity.Exceptions
{
    using System;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public class SerenityError : ISerError
    {
        public SerenityCode Code { get; set; }

        public string Message { get; set; }

        /// <summary>True when the server refused a login only because the password must be changed first.</summary>
        public bool CanChangePassword { get; set; }

        /// <summary>Set by the server that refused the login: changes the account's password there.</summary>
        public Func<string, string, string, Task> PasswordChanger { get; set; }

        public Task ChangePassword(string username, string currentPassword, string newPassword)
        {
            if (!CanChangePassword || PasswordChanger == null)
            {
                throw new SerenityException(Message ?? "The server does not allow a password change here.");
            }

            return PasswordChanger(username, currentPassword, newPassword);
        }
    }
}
