using System.Windows;
using Dranetia.Phoenix.Common.PerMonitorDpi;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Device pixels (as Win32 reports them) to WPF's logical units at the system DPI.</summary>
    public static class DeviceToLogicalExtensions
    {
        public static Point DevicePixelsToLogical(this Point point)
        {
            var scale = MonitorDpi.GetCustomScalingFactor();
            return new Point(point.X / scale, point.Y / scale);
        }

        public static Rect DeviceRectToLogical(this Rect rect) =>
            new Rect(rect.TopLeft.DevicePixelsToLogical(), rect.BottomRight.DevicePixelsToLogical());
    }
}
