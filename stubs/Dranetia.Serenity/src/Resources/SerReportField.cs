// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Primitives;

    public class SerReportField
    {
        public bool Enabled { get; set; }

        public SerReportFieldType ReportFieldType { get; set; }

        public object SubFields { get; set; }
    }
}
