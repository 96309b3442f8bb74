// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Messages
{
    public class SerenityHttpRequestExceptionMessage
    {
        public System.Exception Exception { get; set; }

        public System.Uri Uri { get; set; }
    }
}
