/*
 * Maps each refresh-rate level to the period used for periodic overlay publishing: Lowest 5 s, Low
 * 1 s, High 240 ms.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public static class RefreshRateExtensions
    {
        public static TimeSpan ToTimeSpan(this RefreshRate refreshRate)
        {
            switch (refreshRate)
            {
                case RefreshRate.Lowest:
                    return TimeSpan.FromSeconds(5);
                case RefreshRate.Low:
                    return TimeSpan.FromSeconds(1);
                case RefreshRate.High:
                    return TimeSpan.FromMilliseconds(240);
                // Any other value, None included, gives zero.
                default:
                    return TimeSpan.Zero;
            }
        }
    }
}
