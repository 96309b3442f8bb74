// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public class SerObjectLineCounter : ISerObjectLineCounter
    {
        public int? EventWindowSecs { get; set; }
        public SerPoint StartPoint { get; set; }
        public SerPoint EndPoint { get; set; }
        public string LeftCountLabel { get; set; }
        public string RightCountLabel { get; set; }
        public LineCounterType? LineCounterType { get; set; }
        public bool EventsEnabled { get; set; }
        public int? MaxCountThreshold { get; set; }
    }
}
