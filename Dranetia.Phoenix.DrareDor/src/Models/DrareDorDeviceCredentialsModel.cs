using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Holds a device username and password, with the password set only at construction.
    /// </summary>
    public class DrareDorDeviceCredentialsModel : DeviceCredentialsModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorDeviceCredentialsModel"/> class.
        /// </summary>
        /// <param name="username">The device username.</param>
        /// <param name="password">The device password.</param>
        public DrareDorDeviceCredentialsModel(string username, string password)
        {
            Username = username;
            Password = password;
        }

        /// <summary>
        /// Gets the user password.
        /// </summary>
        /// <value>The user password.</value>
        public string Password { get; private set; }
    }
}
