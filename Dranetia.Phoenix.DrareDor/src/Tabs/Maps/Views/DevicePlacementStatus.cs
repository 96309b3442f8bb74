/*
 * Bit flags for placement changes; Added plus Updated combine to 3, and zero means unmodified.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    [Flags]
    public enum DevicePlacementStatus
    {
        Unmodified = 0x00,
        Added = 0x01,
        Updated = 0x02,
        Removed = 0x04,
    }
}
