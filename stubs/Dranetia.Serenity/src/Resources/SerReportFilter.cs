// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerReportFilter
    {
        public System.Collections.Generic.List<string> FilterIds { get; set; }

        public string ResourceType { get; set; }
    }
}
