namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    /// <summary>
    /// Equals(ISerUser) is an overload and does not override object.Equals or GetHashCode. Code
    /// that uses default equality does not reach it through this interface.
    /// </summary>
    internal interface ISerUser
    {
        /// <summary>
        /// First name of this user.
        /// </summary>
        string FirstName { get; }

        /// <summary>
        /// Last name of this user.
        /// </summary>
        string LastName { get; }

        /// <summary>
        /// Full name of this user (LAST, First).
        /// </summary>
        string Name { get; }

        /// <summary>
        /// UPN of this user.
        /// </summary>
        string Upn { get; }

        /// <summary>
        /// Returns true if a user is identical to this user.
        /// </summary>
        /// <param name="user">User to be compared</param>
        /// <returns>True if the user provided is indentical to this user</returns>
        bool Equals(ISerUser user);
    }
}
