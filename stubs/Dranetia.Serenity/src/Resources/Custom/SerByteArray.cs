// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerByteArray : Dranetia.Serenity.Interfaces.Custom.ISerByteArray
    {
        public byte[] Bytes { get; set; }

        public string ContentType { get; set; }
    }
}
