// Stand-in for the video server's client SDK (Dranetia.Serenity): conversions of its geometry resources to WPF points.
namespace Dranetia.Serenity.Utils
{
    using System.Windows;
    using Dranetia.Serenity.Resources;

    public static class SerPointExtensions
    {
        public static Point ToPoint(this SerPoint point) => new Point(point.X, point.Y);

        public static Point ToPoint(this SerResolution resolution) => new Point(resolution.Width, resolution.Height);
    }
}
