// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Primitives
{
    public class SerTimeOfDay
    {
        public SerTimeOfDay()
        {
        }

        public SerTimeOfDay(System.TimeSpan timeOfDay)
        {
            TimeOfDay = timeOfDay;
        }

        public System.TimeSpan TimeOfDay { get; set; }

        public System.TimeSpan GetTimespan() => TimeOfDay;
    }
}
