/*
 * Plain mutable holder for a host, port and login credentials, with no validation.
 */
namespace Dranetia.Phoenix.DrareDor.Messages
{
    public class HostAndPort
    {
        public int Port { get; set; }
        public string Host { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
