using System;

namespace Dranetia.Phoenix.Common.Extensions.NumericExtensions
{
    public static class DoubleExtensions
    {
        /// <summary>The value, or the fallback when it is not a number.</summary>
        public static double IfNaN(this double value, double fallback = 0) => double.IsNaN(value) ? fallback : value;

        public static bool IsWholeNumber(this double value) => Math.Abs(value % 1) < double.Epsilon;

        public static int Round(this double value, MidpointRounding rounding) => (int)Math.Round(value, rounding);

        public static double Round(this double value, int digits = 0) => Math.Round(value, digits);

        public static bool IsNaN(this double value) => double.IsNaN(value);
    }
}
