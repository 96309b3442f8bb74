/*
 * A float rectangle tagged with a window id. Consumers truncate the values to int. Empty is a
 * zero-size region at the origin with WindowId -1.
 */
using System.Diagnostics;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    [DebuggerDisplay("({X},{Y}) {Width}x{Height}")]
    public class Region
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public int WindowId { get; set; }

        public static readonly Region Empty = new Region
        {
            Width = 0,
            Height = 0,
            X = 0,
            Y = 0,
            WindowId = -1
        };
        
    }
}
