/*
 * Holds a network share path with an optional username and password, both null by default and
 * fixed once constructed.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public class NetworkStorageInfoModel
    {
        public NetworkStorageInfoModel(string path, string username = null, string password = null) //Unsecured Network Share
        {
            Path = path;
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }

        public string Path { get; }
    }
}
