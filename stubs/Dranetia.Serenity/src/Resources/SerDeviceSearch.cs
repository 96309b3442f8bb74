// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>What a device discovery searches: one host, or a range of addresses, with the credentials to try.</summary>
    public class SerDeviceSearch
    {
        public string Host { get; set; }

        public string IpStartAddress { get; set; }

        public string IpEndAddress { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string DriverType { get; set; }
    }
}
