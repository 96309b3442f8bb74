// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public interface ISerByteArray
    {
        byte[] Bytes { get; }

        string ContentType { get; }
    }
}
