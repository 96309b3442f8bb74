using System;
using System.Globalization;
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.Common.Units
{
    // Stands beside ILimit, which it implements (the common library doesn't build on the interfaces).

    /// <summary>
    /// A range from a minimum to a maximum, read as any numeric type.
    /// </summary>
    public class Limit : ILimit
    {
        private readonly double _min;
        private readonly double _max;

        public Limit(double min, double max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>A range in the named units (degrees, steps...).</summary>
        public Limit(double min, double max, string units)
            : this(min, max)
        {
            Units = units;
        }

        public string Units { get; }

        public T Min<T>() => (T)Convert.ChangeType(_min, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);

        public T Max<T>() => (T)Convert.ChangeType(_max, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);

        /// <summary>The range in whole numbers (the joystick limits a plug-in sets).</summary>
        public int Min() => Min<int>();

        public int Max() => Max<int>();
    }
}
