// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Messages
{
    public class SerenitySessionExpiredMessage
    {
        public string Host { get; set; }
    }
}
