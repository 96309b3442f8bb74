using System;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// One clip a pixel search found, with its times in local time as the results list shows them.
    /// </summary>
    public class PixelSearchClip
    {
        public PixelSearchClip(ISerClip serClip)
        {
            SerClip = serClip;
            DateTime.TryParse(serClip.StartTime, out DateTime start);
            DateTime.TryParse(serClip.EndTime, out DateTime end);
            StartTime = start.ToLocalTime();
            EndTime = end.ToLocalTime();
        }

        public ISerClip SerClip { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public override string ToString() => $"Pixel search clip {StartTime} - {EndTime}";
    }
}
