// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Utils
{
    using System;

    public class SerSystemExtensions
    {
        public TimeSpan? MAX_TIME_DIFFERENCE { get; set; }
    }
}
