using System;

namespace Dranetia.Phoenix.Common.Extensions.NumericExtensions
{
    /// <summary>The rounding of <see cref="DoubleExtensions"/> as a plain static call.</summary>
    public static class DoubleEx
    {
        public static int Round(double value, MidpointRounding rounding) => value.Round(rounding);
    }
}
