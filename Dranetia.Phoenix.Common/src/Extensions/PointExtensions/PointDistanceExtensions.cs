using System.Windows;

namespace Dranetia.Phoenix.Common.Extensions.PointExtensions
{
    public static class PointDistanceExtensions
    {
        /// <summary>The square of the distance between two points (cheap to compare).</summary>
        public static double SquaredDistanceTo(this Point point, Point other)
        {
            var dx = point.X - other.X;
            var dy = point.Y - other.Y;
            return dx * dx + dy * dy;
        }
    }
}
