// Stand-in for the video server's client SDK (Dranetia.Serenity): a PTZ camera linked to a data source, named by its
// address (ISerDataSource.LinkedPtzInfo).
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Interfaces;

    public class SerLinkedPtzInfo : ISerLinkedPtzInfo
    {
        public string IP { get; set; }

        public string Name { get; set; }
    }
}
