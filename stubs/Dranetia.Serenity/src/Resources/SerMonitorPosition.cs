// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Interfaces;

    /// <summary>Where a monitor sits on a monitor wall.</summary>
    public class SerMonitorPosition
    {
        public string MonitorId { get; set; }

        /// <summary>The monitor itself when the server embeds it; else null.</summary>
        public ISerMonitor Monitor { get; set; }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
