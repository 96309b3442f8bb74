using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class PolygonExtensions
    {
        /// <summary>
        /// The centre of mass of the polygon the points enclose. A line or a polygon with no area gives the mean of its
        /// points; no points give (0, 0).
        /// </summary>
        public static Point CalculatePolygonCentroid(this IList<Point> points)
        {
            if (points == null || points.Count == 0)
            {
                return new Point();
            }
            double area = 0, x = 0, y = 0;
            for (int i = 0; i < points.Count; i++)
            {
                Point a = points[i], b = points[(i + 1) % points.Count];
                double cross = a.X * b.Y - b.X * a.Y;
                area += cross;
                x += (a.X + b.X) * cross;
                y += (a.Y + b.Y) * cross;
            }
            if (System.Math.Abs(area) < 1e-9)
            {
                return new Point(points.Average(p => p.X), points.Average(p => p.Y));
            }
            return new Point(x / (3 * area), y / (3 * area));
        }
    }
}
