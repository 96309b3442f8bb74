// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>What the server needs to create an analytic session on a data source.</summary>
    public class SerNewAnalyticSession
    {
        public string DataSourceId { get; set; }
        public string DataEncodingId { get; set; }
        public string Source { get; set; }
    }
}
