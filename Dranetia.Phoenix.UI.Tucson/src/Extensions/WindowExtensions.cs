/*
 * Asks each OverlayPanel in a window's visual tree to update everything, passing the window as the
 * sender.
 */
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class WindowExtensions
  {
    public static void UpdateVideoPositions(this Window parent)
    {
      // ToList takes a snapshot of the panels before any handler runs.
      var overlayPanels = parent.FindVisualChildren<OverlayPanel>().ToList();
      foreach (var overlayContainer in overlayPanels)
      {
        overlayContainer.OnUpdateRequested(parent, UpdateRequestedEventArgs.UpdateAll);
      }
    }
  }
}
