using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class NumberExtensions
    {
        public static int ToInt32(this double value) => Convert.ToInt32(value);

        public static bool WithinRange(this int value, int minimum, int maximum) => value >= minimum && value <= maximum;

        public static int Clamp(this int value, int minimum, int maximum) => Math.Max(minimum, Math.Min(maximum, value));

        public static double Clamp(this double value, double minimum, double maximum) => Math.Max(minimum, Math.Min(maximum, value));

        public static bool IsNullOrValue(this int? value, int other) => !value.HasValue || value.Value == other;
    }
}
