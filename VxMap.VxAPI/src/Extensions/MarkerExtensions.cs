/*
 * Projects map markers into WPF points from their X and Y coordinates, lazily, as the sequence is
 * enumerated.
 */
namespace VxMap.VxAPI.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Dranetia.Serenity.Interfaces;

    internal static class MarkerExtensions
    {
        public static IEnumerable<Point> ToPoints(this IEnumerable<ISerMarker> markers)
        {
            return markers.Select(p => new Point(p.X, p.Y));
        }
    }
}
