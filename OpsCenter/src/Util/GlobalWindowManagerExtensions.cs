using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Util
{
    public static class GlobalWindowManagerExtensions
    {
        /// <summary>
        /// Returns the window that sits on top of the specific window, where the area of overlapping is the largest. This method
        /// will return null if none of the windows overlaps the specific window more than the given threshold.
        /// </summary>
        /// <param name="globalWindowManager">The global window manager.</param>
        /// <param name="windowOnTop">The window to look for on top of.</param>
        /// <param name="overlapPercentThreshold">Optional minimum percent overlap threshold.</param>
        /// <returns>Returns the top most window or null.</returns>
        public static Window GetMostOverlappedWindow(
            this IGlobalWindowManager globalWindowManager,
            Window windowOnTop,
            double overlapPercentThreshold = 50.0)
        {
            if (windowOnTop == null || globalWindowManager == null)
            {
                return null;
            }

            // Only non-minimized tab windows other than the given one count, and a window must
            // overlap strictly more than the threshold.
            return globalWindowManager.GetSortedWindows()
                .Where(w => w is TabWindow && w != windowOnTop && w.WindowState != WindowState.Minimized)
                .Select(window => new { OverlappedPercent = window.GetOverlappedAreaAsPercentage(windowOnTop), Window = window })
                .Where(overlaps => overlaps.OverlappedPercent > overlapPercentThreshold)
                .DefaultIfEmpty()
                .Aggregate((overlap1, overlap2) => overlap1.OverlappedPercent > overlap2.OverlappedPercent ? overlap1 : overlap2)
                ?.Window;
        }
    }
}
