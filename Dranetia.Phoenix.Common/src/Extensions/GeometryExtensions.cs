using System.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class GeometryExtensions
    {
        public static Point GetCenter(this Rect rect) => new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

        /// <summary>The point as fractions (0..1) of the size.</summary>
        public static Point GetPointInPercentages(this Size size, Point point) =>
            new Point(size.Width == 0 ? 0 : point.X / size.Width, size.Height == 0 ? 0 : point.Y / size.Height);
    }
}
