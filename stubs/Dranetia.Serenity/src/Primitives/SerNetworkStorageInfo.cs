// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Primitives
{
    public class SerNetworkStorageInfo
    {
        public string Path { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
