using System;
using System.Globalization;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Converts temperatures between the scale a system keeps and the scale of the user's region.</summary>
    public static class TemperatureUtil
    {
        /// <summary>Whether the user's region measures in metric units, and so in Celsius.</summary>
        public static bool IS_METRIC => RegionInfo.CurrentRegion.IsMetric;

        /// <summary>The temperature, given in the given scale, in the region's scale (rounded to 0.1).</summary>
        public static double ToRegionDisplay(double value, TemperatureScale scale)
        {
            TemperatureScale region = IS_METRIC ? TemperatureScale.CELSIUS : TemperatureScale.FARENHEIT;
            double converted = scale == region ? value
                : region == TemperatureScale.FARENHEIT ? value * 9 / 5 + 32
                : (value - 32) * 5 / 9;
            return Math.Round(converted, 1);
        }
    }
}
