// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Interfaces;

    public class SerResourceBase
    {
        public ISerClient Client { get; set; }
    }
}
