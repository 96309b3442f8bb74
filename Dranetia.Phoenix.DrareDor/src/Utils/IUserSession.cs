namespace Dranetia.Phoenix.DrareDor.Utils
{
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Phoenix.Common.Model;

    /// <summary>
    /// Contract for management of the user session, which includes the user, system, and userBundle
    /// </summary>
    public interface IUserSession
    {
        /// <summary>
        /// Updates the user information in the UserSession
        /// </summary>
        void UserLoggedIn(ISerSystem system, ISerUser user);

        /// <summary>
        /// Call when the user logs out of the applcation
        /// </summary>
        void Logout();
    }
}
