using System.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>The offset as fractions (0..1) of the size.</summary>
        public static Point GetPointInPercentages(this Size size, Vector offset) => size.GetPointInPercentages((Point)offset);
    }
}
