/*
 * Position and DPI helpers for WPF visuals.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.PerMonitorDpi;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class VisualExtensions
  {
    public static Point GetTopLeft(this Visual visual)
    {
      // PointToScreen gives device pixels, and TransformFromDevice turns them into
      // device-independent units. If getting the source or its transform fails, the error is
      // logged and the raw device-pixel point is returned.
      var topLeftScreen = visual.PointToScreen(new Point(0, 0));
      try
      {
        var matrix = PresentationSource.FromVisual(visual).CompositionTarget.TransformFromDevice;
        return matrix.Transform(topLeftScreen);
      }
      catch (System.Exception ex)
      {
        Log.DebugException(ex);
      }
      return topLeftScreen;
    }

    /// <summary>
    /// Gets the effective DPI for the Visual
    /// </summary>
    /// <param name="visual"></param>
    /// <returns>The effective DPI</returns>
    public static double GetDpi(this Visual visual)
    {
      // 96 is the WPF baseline, and a visual with no presentation source gets it.
      double dpiValue = 96;

      var source = PresentationSource.FromVisual(visual);
      if (source != null)
      {
        // M11 is the horizontal device scale, so 1.5 gives 144.
        dpiValue = source.CompositionTarget.TransformToDevice.M11 * 96;
        var hwndSource = source as HwndSource;
        if (hwndSource != null)
        {
          // For a window-hosted visual, this replaces the M11 result with the rendering DPI
          // multiplied by the window's monitor scale ratio.
          var wpfDpi = MonitorDpi.GetWpfRenderingDpi(visual);
          var monitorDpi = MonitorDpi.GetScaleRatioForWindow(hwndSource.Handle);
          dpiValue = wpfDpi * monitorDpi;
        }
      }
      return dpiValue;
    }
  }
}
