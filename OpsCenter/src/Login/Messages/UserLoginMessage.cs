using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Login.Messages
{
    /// <summary>
    /// Message sent when a user successfully logs in.
    /// </summary>
    public class UserLoginMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserLoginMessage"/> class.
        /// </summary>
        /// <param name="serenitySystem">System that the user has logged into.</param>
        /// <param name="serenityUser">Serenity user that logged in.</param>
        public UserLoginMessage(ISerSystem serenitySystem, ISerUser serenityUser)
        {
            // Neither argument is checked for null; both are stored as given and cannot be
            // replaced later.
            this.SerenitySystem = serenitySystem;
            this.SerenityUser = serenityUser;
        }

        /// <summary>
        /// Gets the system that the user logged in.
        /// </summary>
        public ISerSystem SerenitySystem { get; private set; }

        /// <summary>
        /// Gets the Serenity user that logged in.
        /// </summary>
        public ISerUser SerenityUser { get; private set; }

        /// <summary>
        /// Gets info.
        /// </summary>
        /// <returns>Info.</returns>
        public override string ToString()
        {
            // SerenitySystem must not be null here or this throws; a null SerenityUser only
            // formats as empty text.
            return string.Format("{0}: System={1}, User={2}", "UserLoginMessage", this.SerenitySystem.Name,
                this.SerenityUser);
        }
    }
}
