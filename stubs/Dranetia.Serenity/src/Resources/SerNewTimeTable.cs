// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewTimeTable
    {
        /// <summary>A new, empty weekly time range for a time table.</summary>
        public Dranetia.Serenity.Interfaces.ISerTimeRange GetNewSerTimeRange() => new SerTimeRange();

        private class SerTimeRange : Dranetia.Serenity.Interfaces.ISerTimeRange
        {
            public Dranetia.Serenity.Primitives.SerDayOfWeek Day { get; set; }

            public Dranetia.Serenity.Primitives.SerTimeOfDay From { get; set; }

            public Dranetia.Serenity.Primitives.SerTimeOfDay To { get; set; }
        }
    }
}
