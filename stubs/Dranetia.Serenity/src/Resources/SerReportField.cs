// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Primitives;

    public class SerReportField
    {
        public bool Enabled { get; set; }

        public SerReportFieldType ReportFieldType { get; set; }

        public System.Collections.Generic.List<SerReportField> SubFields { get; set; }

        public string Name { get; set; }
    }
}
