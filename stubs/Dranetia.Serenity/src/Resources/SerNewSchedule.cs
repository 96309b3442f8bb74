// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewSchedule
    {
        public object AllDataSources { get; set; }

        public string Name { get; set; }

        public string NewScheduleId { get; set; }

        public List<ISerNewScheduleTrigger> ScheduleTriggers { get; set; }
    }
}
